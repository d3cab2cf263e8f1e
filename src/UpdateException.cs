/*
 * Serializable exception type that carries only a message.
 */
using System;

namespace prireVik
{
  [Serializable]
  public class UpdateException : Exception
  {
    public UpdateException(string aMsg)
      : base(aMsg)
    {
    }
  }
}
