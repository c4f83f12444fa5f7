// Stand-in for the promotion feed server: the feed and its images from a data folder, on 127.0.0.1.
// Error rule: GET /getpromoinfo?appid=error answers 500; every other appid gets the feed of data/games.json.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using LitJson;

public class FeedServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly string dataDir;

    public string BaseUrl { get; }
    public string FeedUrl => BaseUrl + "getpromoinfo?appid=example";

    public FeedServer(string dataDir = null)
    {
        this.dataDir = dataDir ?? Path.Combine(AppContext.BaseDirectory, "FeedServer");
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        BaseUrl = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(BaseUrl);
        listener.Start();
        Serve();
    }

    async void Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            Answer(context);
        }
    }

    void Answer(HttpListenerContext context)
    {
        var response = context.Response;
        string path = context.Request.Url.AbsolutePath;
        string image = Path.Combine(dataDir, "images", Path.GetFileName(path));
        bool get = context.Request.HttpMethod == "GET";
        byte[] body = null;
        if (get && path == "/getpromoinfo")
        {
            if (context.Request.QueryString["appid"] == "error")
            {
                response.StatusCode = 500;
            }
            else
            {
                body = Encoding.UTF8.GetBytes(Feed());
                response.ContentType = "application/json; charset=utf-8";
            }
        }
        else if (get && path == "/images/" + Path.GetFileName(path) && File.Exists(image))
        {
            body = File.ReadAllBytes(image);
            response.ContentType = "image/png";
        }
        else
        {
            response.StatusCode = 404;
        }
        if (body != null)
        {
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }
        response.Close();
    }

    string Feed()
    {
        JsonData games = JsonMapper.ToObject(File.ReadAllText(Path.Combine(dataDir, "games.json")));
        var info = new JsonData();
        info.SetJsonType(JsonType.Array);
        for (int i = 0; i < games.Count; i++)
        {
            var item = new JsonData();
            item["FilePath"] = BaseUrl + "images/" + games[i]["icon"].ToString();
            item["Description"] = games[i]["name"].ToString();
            item["Tag"] = games[i]["tag"].ToString();
            item["PromoUrl"] = games[i]["promoUrl"].ToString();
            info.Add(item);
        }
        var feed = new JsonData();
        feed["info"] = info;
        return feed.ToJson();
    }

    public void Dispose()
    {
        listener.Close();
    }
}
