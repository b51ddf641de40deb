/*
 * Tracks transfer progress as bytes downloaded, total bytes and bytes per second.
 */
using System.Net.Http;
using System.Windows.Forms;

public class TransferStats
{
	private long downloadedBytes;

	private long totalBytes;

	private double bytesPerSecond;
}
