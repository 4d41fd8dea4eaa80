using System.Drawing;
using System.Windows.Forms;
using Device.Cyclus2;

namespace SelraNia.UI.TrainingUI.UserDevicePairing
{
    /// <summary>
    /// The pairing panel of a Cyclus2: beside the rider, the bike's gearing (crank length, front
    /// and rear sprocket counts) as DevSet, starting from the device's own. SaveRealSet keeps it
    /// as the default for Cyclus2 devices in the program settings.
    /// </summary>
    public class Cyclus2DevStatusControl : DeviceStatusContent
    {
        private Cyclus2RealSet devSet = new Cyclus2RealSet();
        private NumericUpDown numCrank;
        private NumericUpDown numFront;
        private NumericUpDown numRear;

        public Cyclus2DevStatusControl(Cyclus2Device dev)
            : base(dev)
        {
            numCrank = AddNumber(0, 1000, 1, (decimal)dev.RealSet.Crank, 5);
            numFront = AddNumber(0, 10, 0, dev.RealSet.FrontCount, 85);
            numRear = AddNumber(0, 20, 0, dev.RealSet.RearCount, 165);
        }

        private NumericUpDown AddNumber(int min, int max, int decimals, decimal value, int x)
        {
            NumericUpDown n = new NumericUpDown();
            n.Minimum = min;
            n.Maximum = max;
            n.DecimalPlaces = decimals;
            n.Value = System.Math.Max(min, System.Math.Min(max, value));
            n.Location = new Point(x, 58);
            n.Size = new Size(70, 22);
            Controls.Add(n);
            return n;
        }

        public Cyclus2RealSet DevSet
        {
            get
            {
                devSet.Crank = (double)numCrank.Value;
                devSet.FrontCount = (int)numFront.Value;
                devSet.RearCount = (int)numRear.Value;
                return devSet;
            }
        }

        public void SaveRealSet()
        {
            Cyclus2RealSet s = DevSet;
            ProgramSettings.Default.Cyclus2DefCrack = s.Crank;
            ProgramSettings.Default.Cyclus2DefFront = s.FrontCount;
            ProgramSettings.Default.Cyclus2DefRear = s.RearCount;
        }
    }
}
