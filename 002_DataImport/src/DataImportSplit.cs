/*
 * SplitPosition holds one split's ID, name, distance, time and measured values such as heart rate,
 * speed and power. DataImportSplitSorter orders these splits by time, for use with a List sort.
 */
using System;

namespace DataImport
{
/** ---------------------------------------------------------------------------
 * Class SplitPosition - hold information about object part - split
 * used for sorting splits
 * ---------------------------------------------------------------------------
 */
public class SplitPosition
{
	public int 			nSplitID;
	public string 		strSplitName;
	public double	 	nSplitDistance;
	public DateTime 	dtSplitTime;
		
	public int	 		nActualHRM;
	public int	 		nMinHRM;
	public int	 		nAvgHRM;
	public int	 		nMaxHRM;
	public int	 		nTemperature;
	public int	 		nCadence;
	public double	 	fSpeed;
	public int	 		nPower;
	public int	 		nAltitude;
};


/** ---------------------------------------------------------------------------
 * Class  DataImportSplitSorter
 * For sorting splits ....
 * ---------------------------------------------------------------------------
 */
public class DataImportSplitSorter : System.Collections.Generic.IComparer<SplitPosition>
{
    public int Compare(SplitPosition a, SplitPosition b)
    {
        // Only dtSplitTime is compared, so splits with equal times return 0 and sort in no defined
        // order; neither argument may be null.
        return a.dtSplitTime.CompareTo(b.dtSplitTime);
    }
}


} // namespace
