/*
 * Shows one section instruction as a list row with three cells: start time, display length and
 * text. The constructor fills the cells through RefreshData before adding them in that order;
 * RefreshData can be called again later to bring the cells in line with the instruction.
 */
using System;
using SelraNia.UI.GraphicList;
using Training.Section;

namespace SelraNia.UI.TrainingUI.Section.Editor
{
    public class InstructionsListItem : GraphicListItem
    {
        private SectionsProfile prof;
        private SectionInstruction instruction;
        GraphicListSubItem subTime;
        GraphicListSubItem subLen;
        GraphicListSubItem subText;

        public SectionInstruction Instruction { get { return this.instruction; } }
        public InstructionsListItem(SectionsProfile prof, SectionInstruction instruct)
        {
            this.prof = prof;
            this.instruction = instruct;
            subTime = new GraphicListSubItem();
            subLen = new GraphicListSubItem();
            subText = new GraphicListSubItem();

            this.RefreshData();
            Add(subTime);
            Add(subLen);
            Add(subText);
        }

        public void RefreshData()
        {
            // Sorting uses the raw seconds, not the formatted text.
            this.subTime.SortValue = instruction.TimeFromStart;
            // Seconds are added to midnight and shown as HH:mm:ss. For example, 3725 becomes
            // 01:02:05, and 90000 wraps to 01:00:00.
            this.subTime.Text = new DateTime(1900, 1, 1, 0, 0, 0).Add(TimeSpan.FromSeconds(instruction.TimeFromStart)).ToString("HH:mm:ss");

            this.subLen.SortValue = instruction.ShowTime; ;
            this.subLen.Text = new DateTime(1900, 1, 1, 0, 0, 0).Add(TimeSpan.FromSeconds(instruction.ShowTime)).ToString("HH:mm:ss");

            this.subText.Text = instruction.Text;
            this.subText.SortValue = instruction.Text;
        }
    }
}
