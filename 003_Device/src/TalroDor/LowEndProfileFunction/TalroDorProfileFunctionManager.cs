/*
 * Holds a fixed catalogue of trainer resistance profiles and lets callers look them up by numeric
 * ID. The constructor builds every profile with its coefficients and display name into a list,
 * then indexes that list by ID in a dictionary. Both collections hold the same objects. A lazily
 * created static instance is shared through static properties, along with a static selected ID and
 * a static circumference value. GlobalSelectedTrainer ties these together by looking up the
 * current selected ID in the shared instance's dictionary.
 */
using System.Collections.Generic;

namespace Device.TalroDor.LowEndProfileFunction
{
    public class TalroDorProfileFunctionManager
    {
        //TalroDor Low End Trainer profiles
        private static TalroDorProfileFunctionManager global = null;
        /// <summary>
        /// Gives the shared instance, built on first read. The constructor is public, so other
        /// instances can still be made, and each one builds its own separate copies of every
        /// profile.
        /// </summary>
        public static TalroDorProfileFunctionManager GlobalTalroDorLowEndTrainers
        {
            get
            {
                // The check and the assignment are not locked, so two threads reading this for the
                // first time at once can each build an instance, and the last write wins.
                if (global == null)
                {
                    global = new TalroDorProfileFunctionManager();
                }

                return global;
            }
        }
        // current set of TalroDor trainers functions
        private List<TalroDorProfileFunction> functionsList = new List<TalroDorProfileFunction>();
        /// <summary>
        /// Filled from functionsList at the end of the constructor, so lookups by ID return the
        /// same objects that Functions enumerates.
        /// </summary>
        private Dictionary<int, TalroDorProfileFunction> functions = new Dictionary<int, TalroDorProfileFunction>();
        /// <summary>
        /// Enumerates profiles in the order they were added, not in ID order. For example, the MAG+
        /// entries come out as IDs 2, 11, 12, 13, 1.
        /// </summary>
        public IEnumerable<TalroDorProfileFunction> Functions
        {
            get
            {
                return functionsList;
            }
        }
        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for an ID that was never added. The
        /// current table covers IDs 0 through 45.
        /// </summary>
        public TalroDorProfileFunction GetFunction(int id)
        {
            return functions[id];
        }
        // tyre circumference - mm 
        private static int circumference = 2100;
        /// <summary>
        /// Static, so one value is shared by every instance. The setter accepts any int, including
        /// zero or negative, without checking.
        /// </summary>
        public static int GlobalCircumference
        {
            get { return circumference; }
            set { circumference = value; }
        }        // cyclonsOps low end trainers default constructor  
        
        /// <summary>
        /// Each profile takes an ID, seven numeric coefficients and a display name. The IDs must be
        /// unique because of the indexing loop at the end.
        /// </summary>
        public TalroDorProfileFunctionManager()
        {
            // TalroDor FEC Low End trainers
            // Windtrainer
            functionsList.Add(new TalroDorProfileFunction(0, 0, 0.0036, 0.0404, 1.2765, 0, 0, 0, "TalroDor Wind Trainer"));

            //HighTech
            // MAG+  file: high_watts	

            functionsList.Add(new TalroDorProfileFunction(2, 0, -0.0015, 0.1416, 1.5218, 0, 0, 0, "TalroDor MAG+ Trainer L1(Min power)"));
            // The MAG+ levels L2 to L4 use IDs 11 to 13, while L1 and L5 use IDs 2 and 1. This
            // keeps the list in level order even though the IDs are not.
            functionsList.Add(new TalroDorProfileFunction(11, 0, -0.002198943, 0.1811446, 1.569884, 0, 0, 0, "TalroDor MAG+ Trainer L2"));
            functionsList.Add(new TalroDorProfileFunction(12, 0, -0.00308398, 0.2476278, 1.38026, 0, 0, 0, "TalroDor MAG+ Trainer L3"));
            functionsList.Add(new TalroDorProfileFunction(13, 0, -0.005542952, 0.3784242, 1.209542, 0, 0, 0, "TalroDor MAG+ Trainer L4"));
            // ID 1 is added after 11 to 13, so this is the last MAG+ entry in enumeration order
            // even though it has the lowest ID among them.
            functionsList.Add(new TalroDorProfileFunction(1, 0, -0.0081, 0.5691, 1.9092, 0, 0, 0, "TalroDor MAG+ Trainer L5(Max power)"));

            // Fluid
            functionsList.Add(new TalroDorProfileFunction(3, 0, 0.0019, 0.4326, 0.8882, 0, 0, 0, "TalroDor Fluid Trainer"));
            // Super Magneto
            functionsList.Add(new TalroDorProfileFunction(4, 0, -0.0178, 1.0012, -3.1446, 0, 0, 0, "TalroDor Magneto Trainer"));
            // Fluid2
            functionsList.Add(new TalroDorProfileFunction(5, 0, 0.0322, -0.0704, 2.3314, 0, 0, 0, "TalroDor Fluid2 Trainer"));
            // JetFluid_Pro
            functionsList.Add(new TalroDorProfileFunction(6, 0, 0.0152, 0.2262, 1.7311, 0, 0, 0, "TalroDor JetFluid Pro Trainer"));
            // Magneto Trainer
            //SpinL1
            functionsList.Add(new TalroDorProfileFunction(7, 0, 0.000302, 0.18521, 5.19649, 0, 0, 0, "TalroDor SuperMagneto Spin(easiest)"));
            //RoadL2
            functionsList.Add(new TalroDorProfileFunction(8, 0, -0.4907003, 2.82, 0.0434, 0.03840058, -0.001271211, 0.00001503686, "TalroDor SuperMagneto Road"));
            //IntervalL3
            functionsList.Add(new TalroDorProfileFunction(9, 0, -1.865665, 11.5, -18.1, 0.1318668, -0.004076992, 0.00004588949, "TalroDor SuperMagneto Interval"));
            //MountainL4
            functionsList.Add(new TalroDorProfileFunction(10, 0, 0.5808269, -5.24, 19.6, -0.02114857, 0.0002590512, 0, "TalroDor SuperMagneto Mountain(hardest)"));

            // Kinetic FEC Low End trainers
            // Kinetic
            // Cyclon
            functionsList.Add(new TalroDorProfileFunction(14, 6.4811, 0.0219, 0.0000003, -0.000006, 0, 0, 0, "Kinetic Cyclone"));
            // Roadmachine
            functionsList.Add(new TalroDorProfileFunction(15, 0, 0.019168, 0, 5.4482, 0, 0, 0, "Kinetic Road Machine"));
            // Rock and Roll
            functionsList.Add(new TalroDorProfileFunction(35, 0, 0.004, -0.0022, 3.5976, 0, 0, 0, "Kinetic Rock and Roll"));
            // Kinetic Magnetic Resistance Level 5
            functionsList.Add(new TalroDorProfileFunction(16, 0, 0, 0, 13.25, 0, 0, 0, "Kinetic Magnetic Resistance Level 5"));
            // USA Bicycle UP1
            functionsList.Add(new TalroDorProfileFunction(17, 25, 0.058, -0.42, 2.65, 0, 0, 0, "UP1 USA Bicycle"));


            // Tacx FEC Low End trainers - curves from a collection in excel file
            //Travel Track Mag - level 3/3
            functionsList.Add(new TalroDorProfileFunction(18, 5.303, 0.0006, 0.01, 4.2283, 0, 0, 0, "Travel Track Mag - level 3/3"));
            //Travel Track Comp Fluid
            functionsList.Add(new TalroDorProfileFunction(19, 8.5354, 0.0038, 0.0143, 3.4695, 0, 0, 0, "Travel Track Comp Fluid"));
            //Tacx Sirius 4/10
            functionsList.Add(new TalroDorProfileFunction(20, 16.162, 0.0008, 0.0325, 5.4398, 0, 0, 0, "TACX Sirius 4/10"));
            //Tacx Sirius 8/10
            functionsList.Add(new TalroDorProfileFunction(21, 0, 0.0018, -0.0364, 10.203, 0, 0, 0, "TACX Sirius 8/10"));
            //Tacx Satory 4/10
            functionsList.Add(new TalroDorProfileFunction(22, 0, 0.0013, -0.0232, 7.1572, 0, 0, 0, "TACX Satory 4/10"));
            //Tacx Mag CycleTrack 4/7
            functionsList.Add(new TalroDorProfileFunction(23, 0, 0.0009, -0.0074, 6.9321, 0, 0, 0, "TACX Mag CycleTrack 4/7"));
            //Tacx Mag CycleTrack 7/7
            functionsList.Add(new TalroDorProfileFunction(24, 0, 0.0014, -0.0167, 9.8561, 0, 0, 0, "TACX Mag CycleTrack 7/7"));
            //Tacx Flow level 3
            functionsList.Add(new TalroDorProfileFunction(25, 0, 0.0009, -0.0068, 6.8581, 0, 0, 0, "TACX Flow level 3"));
            //Tacx Mag Blue Twist 3/7
            functionsList.Add(new TalroDorProfileFunction(26, 0, 0.001, -0.0077, 5.2718, 0, 0, 0, "TACX Mag Blue Twist 3/7"));
            //Tacx Mag Blue Twist 6/7
            functionsList.Add(new TalroDorProfileFunction(27, 0, 0.0013, -0.0034, 9.9099, 0, 0, 0, "TACX Mag Blue Twist 6/7"));
            //Tacx Blue Matic 4/10
            functionsList.Add(new TalroDorProfileFunction(28, 0, 0.0011, -0.0085, 6.6679, 0, 0, 0, "TACX Blue Matic 4/10"));

            //Beta Air Flow Turbo trainer
            functionsList.Add(new TalroDorProfileFunction(29, 0, 0.0024, -0.0199, 1.8765, 0, 0, 0, "Beta Air Flow Turbo trainer"));

            // ELITE - curves from a collection in excel file
            functionsList.Add(new TalroDorProfileFunction(30, 0, 0.002, -0.0056, 1.3659, 0, 0, 0, "Elite Travel Fluid (yellow)"));
            // Each ELITE entry, like most of the others, uses only the second to fourth
            // coefficients, with the first and last three left at zero.
            functionsList.Add(new TalroDorProfileFunction(31, 0, 0.0101, -0.0738, 4.7612, 0, 0, 0, "Elite Power Fluid"));
            functionsList.Add(new TalroDorProfileFunction(32, 0, 0.0094, -0.0076, 3.3038, 0, 0, 0, "Elite Qubo Fluid"));
            functionsList.Add(new TalroDorProfileFunction(33, 0, 0.0031, -0.0031, 2.5528, 0, 0, 0, "Elite fluid Elastogel (round unit)"));
            functionsList.Add(new TalroDorProfileFunction(34, 0, 0.0005, -0.0052, 7.4549, 0, 0, 0, "Elite fluid crono Mag Elastogel 3/5"));

            // ID 36 follows the ELITE block because ID 35 was already used for the Kinetic Rock
            // and Roll entry further up.
            functionsList.Add(new TalroDorProfileFunction(36, 0, 0.0039, 0.0075, 3.8503, 0, 0, 0, "Ascent Fluid"));
            functionsList.Add(new TalroDorProfileFunction(37, 0, 0.0012, -0.0347, 5.126, 0, 0, 0, "Ascent Magnetic 3/3"));

            functionsList.Add(new TalroDorProfileFunction(38, 0, 0.0024, -0.0158, 1.7506, 0, 0, 0, "Lemond Pro Wind"));

            functionsList.Add(new TalroDorProfileFunction(39, 0, 0.0096, -0.0341, 3.9108, 0, 0, 0, "Giant Cycletron Fluid Comp"));

            functionsList.Add(new TalroDorProfileFunction(40, 0, 0.0007, -0.0065, 6.0642, 0, 0, 0, "Minoura B60 Non remote 2/3"));
            functionsList.Add(new TalroDorProfileFunction(41, 0, 0.0005, -0.0006, 8.5629, 0, 0, 0, "Minoura B60 Non remote 3/3"));

            functionsList.Add(new TalroDorProfileFunction(42, 0, 0.0009, -0.0173, 4.9843, 0, 0, 0, "Blackburn TrackStand 3/3"));
            functionsList.Add(new TalroDorProfileFunction(43, 0, 0.0009, -0.0206, 5.0107, 0, 0, 0, "JetBlack Mag Turbo 3/3"));

            functionsList.Add(new TalroDorProfileFunction(44, 0, 0.0006, 0.0009, 4.4094, 0, 0, 0, "Graber Mag 5/5"));

            // Has exactly the same coefficients as ID 44 under its own ID and name, so both appear
            // as separate entries with identical curves.
            functionsList.Add(new TalroDorProfileFunction(45, 0, 0.0006, 0.0009, 4.4094, 0, 0, 0, "Schwinn Mag 5/5"));




            // Dictionary.Add throws ArgumentException on a repeated key. A new entry with an ID
            // already in the list would make the constructor fail, and so would every first read
            // of the shared instance.
            for (int i = 0; i < functionsList.Count; ++i)
            {
                functions.Add(functionsList[i].ID, functionsList[i]);
            }
        }
        /// <summary>
        /// Defaults to 0, the ID of the first entry, the wind trainer. It is shared by all
        /// instances like the other static fields.
        /// </summary>
        private static int selectedId = 0;
        /// <summary>
        /// The setter does not check that the ID exists. An unknown value only fails later, when
        /// GlobalSelectedTrainer is read.
        /// </summary>
        public static int GlobalSelectedTrainerID
        {
            get { return TalroDorProfileFunctionManager.selectedId; }
            set { TalroDorProfileFunctionManager.selectedId = value; }
        }

        public static TalroDorProfileFunction GlobalSelectedTrainer
        {
            get
            {
                // Same lazy creation as GlobalTalroDorLowEndTrainers, so reading the selected
                // trainer works even if the instance property was never touched. Neither path is
                // locked, so two threads arriving first may each build an instance.
                if (global == null)
                {
                    // Same unlocked creation as in GlobalTalroDorLowEndTrainers, writing to the
                    // same static field.
                    global = new TalroDorProfileFunctionManager();
                }

                // Always reads from the shared instance, never from a separately constructed one.
                // For example, with selectedId 13 it returns the "MAG+ Trainer L4" entry, and with
                // selectedId 46 it throws KeyNotFoundException.
                return global.functions[selectedId];
            }
        }





    }

}
