/*
 * Defines a Windows Forms base form holding a readonly name string.
 */
using System.Windows.Forms;

public class BaseForm : Form
{
	private readonly string formName;
}
