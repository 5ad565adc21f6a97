using System;
using System.Drawing;
using System.Windows.Forms;
using DalnoTra;

namespace DalnoTraExample
{
    /// <summary>
    /// Shows a SimpleDataListView with a few rows; clicking or double clicking a row prints the
    /// tag the list reports. Clicking a header does nothing here (the view does not sort).
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();

            SimpleDataListView list = new SimpleDataListView();
            list.Dock = DockStyle.Fill;
            list.AddColumns(new string[] { "Name", "Language", "Year" });
            list.AddRow(new string[] { "Mono", "C#", "2004" }, "tag-mono");
            list.AddRow(new string[] { "Xvfb", "C", "1993" }, "tag-xvfb");
            list.AddRow(new string[] { "xunit", "C#", "2007" }, "tag-xunit", Color.LightYellow);

            list.RowClickedEvent += delegate (object sender, int row, object tag)
            {
                Console.WriteLine("Clicked row {0}, tag {1}", row, tag ?? "(none)");
            };
            list.RowDoubleClickedEvent += delegate (object sender, int row, object tag)
            {
                Console.WriteLine("Double clicked row {0}, tag {1}", row, tag);
            };

            Form form = new Form();
            form.Text = "DalnoTra example";
            form.ClientSize = new Size(360, 200);
            form.Controls.Add(list);
            form.Shown += delegate { list.SelectedIndex = 1; };
            Application.Run(form);
        }
    }
}
