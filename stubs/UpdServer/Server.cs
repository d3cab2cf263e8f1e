// Stand-in for the update server upd-server.example, which is not to be had here: it answers
// /upclients.php as prireVik asks it, with the files of one folder.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace UpdServer
{
  /// <summary>
  /// Сървър на http://127.0.0.1:PORT/ : /upclients.php?KlientID=&lt;id&gt; дава имената на файловете в
  /// папката, по едно на ред; с &amp;file=&lt;име&gt; дава байтовете на файла.
  /// </summary>
  public class Server
  {
    private readonly HttpListener listener = new HttpListener();
    private readonly string folder;

    public Server(int port, string folder)
    {
      this.folder = folder;
      listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public void Start()
    {
      listener.Start();
      new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop()
    {
      listener.Close();
    }

    private void Serve()
    {
      while (true)
      {
        HttpListenerContext context;
        try
        {
          context = listener.GetContext();
        }
        catch (Exception) // the listener was stopped
        {
          return;
        }
        Answer(context);
      }
    }

    private void Answer(HttpListenerContext context)
    {
      var query = context.Request.QueryString;
      var id = query["KlientID"];
      var file = query["file"];
      var response = context.Response;
      var body = new byte[0];
      if (context.Request.Url.AbsolutePath != "/upclients.php")
        response.StatusCode = 404;
      else if (string.IsNullOrWhiteSpace(id))
        response.StatusCode = 400;
      else if (file == null)
        body = Encoding.UTF8.GetBytes(string.Concat(Directory.GetFiles(folder).Select(f => Path.GetFileName(f) + "\n")));
      // A name with a path in it is not a file of the folder.
      else if (Path.GetFileName(file) != file || !File.Exists(Path.Combine(folder, file)))
        response.StatusCode = 404;
      else
        body = File.ReadAllBytes(Path.Combine(folder, file));
      response.ContentLength64 = body.Length;
      response.OutputStream.Write(body, 0, body.Length);
      response.Close();
    }

    /// <summary>
    /// UpdServer.exe PORT FOLDER
    /// </summary>
    static void Main(string[] args)
    {
      new Server(int.Parse(args[0]), args[1]).Start();
      Console.WriteLine("http://127.0.0.1:" + args[0] + "/upclients.php");
      Thread.Sleep(Timeout.Infinite);
    }
  }
}
