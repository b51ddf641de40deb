/*
 * Builds a fixed window in which the constructor creates each control, places it by absolute pixel
 * offsets and adds it to the form. Main then shows the form on the message loop.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Net.Http;

class JDBoxDownloader : Form
{
    ComboBox formatBox;
    ProgressBar progressBar;
    Label label;

    public JDBoxDownloader()
    {
        Text = "JDBox 다운로더";
        Width = 400;
        Height = 300;
        StartPosition = FormStartPosition.CenterScreen;

        Label title = new Label() { Text = "JDBox 다운로더", Font = new Font("맑은 고딕", 12, FontStyle.Bold), Top = 20, Left = 20, Width = 300 };
        Controls.Add(title);

        // DropDownList blocks typed text, so only the listed items can be chosen.
        formatBox = new ComboBox() { Top = 60, Left = 20, Width = 340, DropDownStyle = ComboBoxStyle.DropDownList };
        formatBox.Items.Add("MP3 (192kbps, 음원)");
        formatBox.Items.Add("MP4 (720p, 영상)");
        // Index 0 preselects the first entry, so the box does not start blank.
        formatBox.SelectedIndex = 0;
        Controls.Add(formatBox);

        progressBar = new ProgressBar() { Top = 110, Left = 20, Width = 340, Height = 20 };
        Controls.Add(progressBar);

        label = new Label() { Text = "다운로드 준비 완료", Top = 160, Left = 20, Width = 340 };
        Controls.Add(label);
    }

    /// <summary>
    /// Windows Forms needs a single-threaded apartment on the UI thread.
    /// </summary>
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        // This must run before any window is created, or it throws.
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new JDBoxDownloader());
    }
}
