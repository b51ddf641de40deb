/*
 * Each test gets a fresh temporary folder whose served subfolder holds a version text and a small
 * zip, and a shown MainForm aimed at a free local port. An UpdateServer on that port exists only
 * once the test calls Serve. Tests fill text boxes and click buttons looked up by private field
 * name, then read and close the message box the click opens. Dispose closes the form, stops any
 * server and deletes the folder.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// Drives the update window against the update server stand-in, on a free port of this machine.
public class MainFormTests : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    readonly string served;
    readonly byte[] zip = { 0x50, 0x4b, 3, 4, 1, 2, 3 };
    readonly int port = FreePort();
    readonly MainForm form;
    UpdateServer server;

    public MainFormTests()
    {
        served = Path.Combine(folder, "served");
        Directory.CreateDirectory(served);
        File.WriteAllText(Path.Combine(served, "version"), "2.4.1");
        File.WriteAllBytes(Path.Combine(served, "update.zip"), zip);
        form = Ui.Do(() => { var f = new MainForm(); f.Show(); return f; });
        Set("txtBaseUrl", "http://localhost:" + port);
    }

    public void Dispose()
    {
        Ui.Do(() => { form.Close(); return 0; });
        if (server != null) server.Stop();
        Directory.Delete(folder, true);
    }

    static int FreePort()
    {
        // Port 0 lets the system pick a free loopback port; the listener stops at once so the
        // server can bind that port later.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    void Serve(string token)
    {
        server = new UpdateServer(port, served, token);
        server.Start();
    }

    T Field<T>(string name)
    {
        return (T)typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
    }

    void Set(string box, string text)
    {
        Ui.Do(() => Field<TextBox>(box).Text = text);
    }

    string Click(string button)
    {
        // Posted rather than sent, because the click opens a modal message box that blocks the UI
        // thread until CloseMessageBox closes it.
        Ui.Post(() => Field<Button>(button).PerformClick());
        return Ui.CloseMessageBox(form);
    }

    [Fact]
    public void VersionTextComesBack()
    {
        Serve(null);
        Assert.Contains("2.4.1", Click("btnVersion"));
    }

    [Theory]
    [InlineData("")]
    [InlineData("a b&c")]
    public void DownloadSavesTheServedBytesInANewNestedFolder(string token)
    {
        // An empty token makes the server skip the check; "a b&c" passes only if its space and
        // ampersand reach the server's query string intact.
        Serve(token);
        var dest = Path.Combine(folder, "new", "nested");
        Set("txtToken", token);
        Set("txtDest", dest);
        Assert.Contains("完成", Click("btnDownload"));
        Assert.Equal(zip, File.ReadAllBytes(Path.Combine(dest, "update.zip")));
    }

    [Fact]
    public void WrongTokenShowsTheReasonAndWritesNothing()
    {
        Serve("right");
        var dest = Path.Combine(folder, "dest");
        Set("txtToken", "wrong");
        Set("txtDest", dest);
        Assert.Contains("invalid token", Click("btnDownload"));
        Assert.False(Directory.Exists(dest));
    }

    [Fact]
    public void ServerThatDoesNotAnswerShowsTheErrorBox()
    {
        // Serve is never called here, so nothing listens on the port and the download fails.
        var dest = Path.Combine(folder, "dest");
        Set("txtDest", dest);
        var shown = Click("btnDownload");
        Assert.Contains("错误", shown);
        Assert.Contains("下载失败", shown);
        Assert.False(Directory.Exists(dest));
    }
}
