using System;
using System.Windows.Forms;

namespace Snake
{
    static class Program
    {
        /// <summary>
        /// Opens the game window. The engine reads settings.xml from the working directory.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
