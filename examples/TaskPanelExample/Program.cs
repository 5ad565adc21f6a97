/*
 * Builds a window with a CTaskPanes docked on the left, holding two panes of options, next to a
 * RoundPanel2, a TitledPanel and a TitledPanel2 at fixed positions. The colours and title font are
 * set on the CTaskPanes before any pane is added. Each option carries an integer tag, which comes
 * back through TakeActionEvent when the option is clicked and is then written to the console.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TaskPanelLibrary;

namespace TaskPanelExample
{
    /// <summary>
    /// A CTaskPanes with two panes of options, beside the library's three plain panels.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Form MainForm = new Form();
            MainForm.Text = "TaskPanelLibrary example";
            MainForm.ClientSize = new Size(760, 400);

            CTaskPanes Panes = new CTaskPanes();
            Panes.Dock = DockStyle.Left;
            Panes.TaskPaneTopColor = Color.White;
            Panes.TaskPaneBottomColor = Color.PaleGreen;
            Panes.TaskPaneActionBackColor = Color.Transparent;
            Panes.ButtonMouseOverColor = Color.Blue;
            Panes.TaskPaneTitleFont = new Font(Panes.Font, FontStyle.Bold);
            // AddPane returns the new pane, so options are added to it directly. The numbers given
            // to AddOption are the tags that TakeActionEvent reports: 1 to 5 across both panes.
            CTaskPane Files = Panes.AddPane("File tasks");
            Files.AddOption("Open a file", 1);
            Files.AddOption("Save this file", 2);
            CTaskPane Other = Panes.AddPane("Other places");
            Other.AddOption("My documents", 3);
            Other.AddOption("Network neighbourhood", 4);
            Other.AddOption("Control panel", 5);
            Panes.TakeActionEvent += (sender, Tag) => Console.WriteLine("Action " + Tag);
            // The panes are laid out on the control's Load, after which DesiredWidth is known.
            MainForm.Shown += (sender, e) => Panes.Width = Panes.DesiredWidth;

            // The other three panels are placed by SetBounds from x 260 onward, to the right of
            // the docked panes. TitledPanel2 sits under RoundPanel2, starting at y 190.
            RoundPanel2 Round = new RoundPanel2();
            Round.SetBounds(260, 10, 230, 150);
            Round.FillColor = Color.LightSteelBlue;
            Round.ToColor = Color.White;
            Round.ShadowColor = Color.Gray;
            TitledPanel Titled = new TitledPanel();
            Titled.SetBounds(510, 10, 230, 150);
            Titled.Title = "TitledPanel";
            Titled.Radius = 10;
            Titled.TopPadding = 24;
            Titled.ShadowColor = Color.Gray;
            TitledPanel2 Titled2 = new TitledPanel2();
            Titled2.SetBounds(260, 190, 300, 180);
            Titled2.Title = "TitledPanel2";
            Titled2.RoundTop = true;
            Titled2.RoundBottom = true;
            Titled2.TopPadding = 30;

            MainForm.Controls.AddRange(new Control[] { Round, Titled, Titled2, Panes });
            Application.Run(MainForm);
        }
    }
}
