using System;
using System.Windows.Forms;

namespace MarinePlotter
{
    static class Program
    {
        /// <summary>
        /// Runs the main form with the command-line arguments. When the form closes asking for a
        /// restart (Tools > Configuration, settings backup or restore), the program is started
        /// again as a new process, so every setting is read afresh.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            FormMarinePlotter form = new FormMarinePlotter(args);

            // The constructor closes the form itself when this instance may not run (a third
            // instance, or a declined COPY), so there is nothing left to run.
            if (!form.IsDisposed)
            {
                Application.Run(form);
            }

            // Mono finalizes every object when the process ends, also the windows ClassForms keeps
            // (their closing handlers only hide them). A window left to that is disposed on the
            // finalizer thread, where the layout of its tool strips or of its owner can throw in
            // GDI+ and end the process with an error, so they are disposed here, on the UI thread.
            foreach (System.Reflection.FieldInfo field in typeof(ClassForms).GetFields())
                (field.GetValue(null) as Form)?.Dispose();

            if (form.bRestartProgram)
            {
                Application.Restart();
            }
        }
    }
}
