using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs window code on one STA thread with a message loop, as the programs' Main methods do.
static class Ui
{
    static readonly SynchronizationContext context = Start();

    static SynchronizationContext Start()
    {
        SynchronizationContext started = null;
        var ready = new ManualResetEventSlim();
        var thread = new Thread(() =>
        {
            Application.EnableVisualStyles();
            started = new WindowsFormsSynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(started);
            ready.Set();
            Application.Run();
        }) { IsBackground = true };
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        ready.Wait();
        return started;
    }

    public static T Do<T>(Func<T> work)
    {
        T result = default(T);
        context.Send(_ => result = work(), null);
        return result;
    }

    // Queues work without waiting for it, for work that may open a modal message box.
    public static void Post(Action work)
    {
        context.Post(_ => work(), null);
    }

    // Waits for a message box over the given form, closes it and returns its caption and text.
    public static string CloseMessageBox(Form owner)
    {
        for (var end = DateTime.Now.AddSeconds(20); DateTime.Now < end; Thread.Sleep(100))
        {
            var shown = Do(() =>
            {
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != owner && f.Visible);
                if (box == null) return null;
                var strings = box.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box));
                var text = box.Text + "\n" + string.Join("\n", strings);
                box.Close();
                return text;
            });
            if (shown != null) return shown;
        }
        throw new TimeoutException("no message box");
    }
}
