/*
 * Progress record for one transfer part: name, type, total and current size, finished flag.
 */
namespace NetSync
  {
  public class PartStatus
    {
    public bool finished;
    public string name;
    public TransfarePartType type;
    public long totalsize;
    public long cursize;
    }
  }
