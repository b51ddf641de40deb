/*
 * Builds a fixed-size dialog that reads text from the server's version path and saves its update
 * archive into a chosen folder. Both request handlers build URLs from the base-address box after
 * trimming trailing slashes, and share the one HttpClient created in the constructor. Exceptions
 * from either request are caught in the click handlers and shown in message boxes; a non-success
 * version status throws there too. A non-success download status is reported inside the download
 * method itself. The handlers are async event handlers on the UI thread, so code after each await
 * still reads the text boxes and shows message boxes from that thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;

public class MainForm : Form
{
    private HttpClient http;
    private TextBox txtBaseUrl, txtToken, txtDest;
    private Button btnBrowse, btnDownload, btnVersion;

    public MainForm()
    {
        Text = "JDBox 更新下载器";
        Width = 800; Height = 160;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        StartPosition = FormStartPosition.CenterScreen;

        var lbl1 = new Label { Left = 10, Top = 15, Width = 120, Text = "服务器地址:" };
        txtBaseUrl = new TextBox { Left = 130, Top = 12, Width = 640, Text = "http://127.0.0.1:12345" };

        var lbl2 = new Label { Left = 10, Top = 45, Width = 120, Text = "校验 Token:" };
        txtToken = new TextBox { Left = 130, Top = 42, Width = 640, Text = "" };

        var lbl3 = new Label { Left = 10, Top = 75, Width = 120, Text = "保存目录:" };
        txtDest = new TextBox { Left = 130, Top = 72, Width = 560, Text = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update") };
        btnBrowse = new Button { Left = 700, Top = 70, Width = 70, Text = "浏览..." };

        btnVersion = new Button { Left = 130, Top = 105, Width = 120, Text = "检查版本" };
        btnDownload = new Button { Left = 260, Top = 105, Width = 160, Text = "下载文件" };

        http = new HttpClient();

        btnBrowse.Click += (s, e) =>
        {
            using (var fbd = new FolderBrowserDialog())
            {
                if (fbd.ShowDialog() == DialogResult.OK) txtDest.Text = fbd.SelectedPath;
            }
        };

        btnVersion.Click += async (s, e) =>
        {
            try
            {
                var base_url = txtBaseUrl.Text.TrimEnd('/');
                var resp = await http.GetAsync(base_url + "/version");
                resp.EnsureSuccessStatusCode();
                var text = await resp.Content.ReadAsStringAsync();
                MessageBox.Show(this, "当前版本：\n" + text, "版本");
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "检查版本失败：\n" + ex.Message, "错误");
            }
        };

        btnDownload.Click += async (s, e) =>
        {
            try
            {
                await DownloadZipAsync();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "下载失败：\n" + ex.Message, "错误");
            }
        };

        Controls.AddRange(new Control[] { lbl1, txtBaseUrl, lbl2, txtToken, lbl3, txtDest, btnBrowse, btnVersion, btnDownload });
    }

    private async Task DownloadZipAsync()
    {
        var base_url = txtBaseUrl.Text.TrimEnd('/');
        var tok = txtToken.Text.Trim();
        // An empty or all-whitespace token adds no query string. Otherwise the token is
        // percent-escaped, so "a b&c" becomes "?token=a%20b%26c".
        var url = base_url + "/update.zip" + ((tok.Length == 0) ? "" : ("?token=" + Uri.EscapeDataString(tok)));
        var resp = await http.GetAsync(url);
        
        // On a non-success status the response body is shown as the error text, and nothing is
        // written to disk.
        if (!resp.IsSuccessStatusCode)
        {
            var msg = await resp.Content.ReadAsStringAsync();
            MessageBox.Show(this, "下载失败：\n" + msg, "错误");
            return;
        }
        
        var dest = txtDest.Text;
        // CreateDirectory also creates any missing parent folders of the chosen path.
        if (!Directory.Exists(dest)) Directory.CreateDirectory(dest);
        
        var path = Path.Combine(dest, "update.zip");
        // FileMode.Create overwrites an existing update.zip, and FileShare.None keeps other
        // openers out until the copy ends. The using block closes the file even if the copy
        // throws.
        using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
        {
            await resp.Content.CopyToAsync(fs);
        }
        
        MessageBox.Show(this, "已保存：\n" + path, "完成");
    }
}
