/*
 * Holds one integer constant that ProgramError copies into every error record.
 */
using Data.Track;

namespace Data
{
    public class SvnRevision
    {
        public const int REVISION = 3025;
    }
}
