/*
 * Checks that the Menu scene saves settings fetched over HTTP and leaves the save alone when the
 * fetch fails. A local HttpListener on a free loopback port answers /settings.json with a JSON
 * array and every other path with 404. The test points the static Scenes.SettingsUrl at each path
 * in turn, starts a fresh TestGame and lets two seconds pass before it reads the saved rows and
 * the Loading object.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;
using static TestGame;

public class MenuTests
{
    /// <summary>
    /// Two rows that the test reads back by key_name: one carries its value as int_value, the other
    /// as string_value.
    /// </summary>
    private const string SettingsJson = "[{\"id\":1,\"key_name\":\"LimitContinue\",\"string_value\":null,\"int_value\":5}," +
        "{\"id\":7,\"key_name\":\"LeaderboardId\",\"string_value\":\"weekly\",\"int_value\":0}]";

    [Fact]
    public void MenuSavesTheServedSettingsAndAMissingAddressSavesNothing()
    {
        var port = FreePort();
        using (var server = new HttpListener())
        {
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            // GetContext blocks, so the listener runs on a background thread that does not hold
            // the process open.
            new Thread(() => Serve(server)) { IsBackground = true }.Start();
            try
            {
                Scenes.SettingsUrl = "http://127.0.0.1:" + port + "/settings.json";
                var game = new TestGame("Menu");
                game.Run("wait 2");
                Assert.Equal(5, game.Data.GetStringWithName("LimitContinue").ValueInt);
                Assert.Equal("weekly", game.Data.GetStringWithName("LeaderboardId").ValueString);
                Assert.False(Find("Loading").activeSelf);

                // A 404 is expected to leave LimitContinue at 10 instead of the served 5, and
                // Loading stays shown.
                Scenes.SettingsUrl = "http://127.0.0.1:" + port + "/missing.json";
                game = new TestGame("Menu");
                game.Run("wait 2");
                Assert.Equal(10, game.Data.GetStringWithName("LimitContinue").ValueInt);
                Assert.True(Find("Loading").activeSelf);
            }
            finally
            {
                // SettingsUrl is static, so it is cleared even when an assertion throws.
                Scenes.SettingsUrl = "";
            }
        }
    }

    private static void Serve(HttpListener server)
    {
        try
        {
            // At most ten requests are served; when the using block disposes the listener, the
            // blocked GetContext throws and one of the empty catches ends the thread.
            for (int i = 0; i < 10; i++)
            {
                var context = server.GetContext();
                var found = context.Request.Url.AbsolutePath == "/settings.json";
                var body = Encoding.UTF8.GetBytes(found ? SettingsJson : "not found");
                context.Response.StatusCode = found ? 200 : 404;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
        catch (HttpListenerException)
        {
        }
        catch (System.ObjectDisposedException)
        {
        }
    }

    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
