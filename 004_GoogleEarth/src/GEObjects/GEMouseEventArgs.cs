/*
 * Carries one globe mouse event: its globe position, client and screen pixels, modifier flags (1
 * when pressed), hit flag, button and event phase.
 */
namespace GoogleEarth.GEObjects
{
  #region using


  #endregion

  public class GEMouseEventArgs
  {
    public double latitude;
    public double longitude;
    public double altitude;

    public int clientX;
    public int clientY;

    public int screenX;
    public int screenY;

    public int altKey;
    public int shiftKey;
    public int cntrlKey;

    public int globeHit;

    public System.Windows.Forms.MouseButtons button;

    public int capturePhase;
  }
}
