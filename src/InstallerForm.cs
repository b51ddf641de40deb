/*
 * Declares the installer window's state and controls: the setup file name, a cancellation source
 * for running work, the chosen install path, and header, option, path, progress and button
 * controls. It also imports the Win32 SendMessage and ReleaseCapture functions together with the
 * message and hit-test numbers used for moving the window.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Net.Http;

[global::System.ComponentModel.DesignerCategory("Form")]
public class InstallerForm : Form
{
	private const string SetupFileName = "JD_BOX_SETUP.exe";

	/// <summary>
	/// Holds the source whose token lets running work on this form be cancelled.
	/// </summary>
	private CancellationTokenSource cancellationSource;

	private string installPath;

	/// <summary>
	/// 161 is the Win32 non-client left-button-down message and 2 the caption hit-test code.
	/// Sending them with SendMessage after ReleaseCapture makes Windows move the form as if its
	/// title bar were dragged.
	/// </summary>
	public const int WmNcLButtonDown = 161;

	public const int HtCaption = 2;

	private Panel mainPanel;

	private System.Windows.Forms.Panel headerPanel;

	private System.Windows.Forms.Panel titlePanel;

	private System.Windows.Forms.Label titleLabel;

	private System.Windows.Forms.Label subtitleLabel;

	private System.ComponentModel.IContainer components;

	private System.Windows.Forms.MenuStrip menuStrip;

	private System.Windows.Forms.ToolStripMenuItem menuItem1;

	private System.Windows.Forms.ToolStripMenuItem menuItem2;

	private System.Windows.Forms.Panel contentPanel;

	private System.Windows.Forms.Label contentLabel;

	private System.Windows.Forms.Panel optionsPanel;

	private System.Windows.Forms.Label optionsLabel;

	private System.Windows.Forms.RadioButton optionRadioButton1;

	private System.Windows.Forms.RadioButton optionRadioButton2;

	private System.Windows.Forms.RadioButton optionRadioButton3;

	private System.Windows.Forms.TextBox pathTextBox;

	private System.Windows.Forms.Button browseButton;

	private System.Windows.Forms.Label infoLabel1;

	private System.Windows.Forms.Label infoLabel2;

	private System.Windows.Forms.Label infoLabel3;

	private System.Windows.Forms.Label infoLabel4;

	private System.Windows.Forms.ProgressBar progressBar;

	private System.Windows.Forms.Label statusLabel;

	private System.Windows.Forms.Button actionButton1;

	private System.Windows.Forms.Button actionButton2;

	private System.Windows.Forms.Button actionButton3;

	private System.Windows.Forms.Button actionButton4;

	[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage")]
	public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
	[DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
	public static extern bool ReleaseCapture();
}
