/*
 * Runs the main form's message loop on a single-threaded apartment thread.
 */
using System;
using System.Net.Http;
using System.Windows.Forms;

public static class Program
{
    [STAThread]
    public static void Main()
    {
        Application.EnableVisualStyles();
        Application.Run(new MainForm());
    }
}
