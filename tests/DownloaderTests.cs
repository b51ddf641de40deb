/*
 * Opens the downloader window on the shared UI thread and checks the settings of its only combo
 * box.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class DownloaderTests
{
    [Fact]
    public void FormatListOffersMp3AndMp4WithTheFirstChosen()
    {
        var box = Ui.Do(() =>
        {
            var form = (Form)Activator.CreateInstance(Type.GetType("JDBoxDownloader, JDBoxDownloader"), true);
            return form.Controls.OfType<ComboBox>().Single();
        });
        Assert.Equal(ComboBoxStyle.DropDownList, box.DropDownStyle);
        // Only the first three characters of each item are compared, so any text after MP3 or MP4
        // may differ.
        Assert.Equal(new[] { "MP3", "MP4" }, box.Items.Cast<string>().Select(s => s.Substring(0, 3)));
        Assert.Equal(0, box.SelectedIndex);
    }
}
