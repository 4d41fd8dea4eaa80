/*
 * Lists the four ways a profile training can run: local or internet, training or race.
 */
using System.Windows.Forms;

namespace Training.Profile
{
    public enum ProfileTrainingType
    {
        LocalTraining,        
        LocalRace,
        InternetTraining,
        InternetRace,        
    }
}
