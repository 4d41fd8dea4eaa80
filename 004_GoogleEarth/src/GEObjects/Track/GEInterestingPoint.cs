using System;
using GEPlugin;
using GoogleEarth.UI;
using Data.Track;
using System.Text;
using System.IO;
using System.Drawing;
using System.Net;

namespace GoogleEarth.GEObjects.Track
{
	/// <summary>
	/// Objekt pro zvaraznene misto podel trasy (zajimave misto)
	/// </summary>
	public class GEInterestingPoint : GewinBasicPoint
	{
		
		// reference na objekt, ktery toto misto vyvolal (trasa)
		private Data.Track.Track track;

		// ballon se zajimavim mistem
		private GEPlugin.GEHtmlStringBalloonCoClass bal;

		/// <summary>
		/// The point of interest this marker was built from, returned by IneterstingPoint.
		/// </summary>
		private InterestingPoint pntIneterest;
		

		/// <summary>
		/// Operace
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();
		}


		public GEInterestingPoint(GooglePlug p, InterestingPoint pntInterest, Data.Track.Track t)
			: base(p)
		{

			try
			{
				pntIneterest = pntInterest;
				// ulozit odkazy na parametry
				track = t;
				// nastavit nazev
				Text = pntIneterest.Name;

				// vytvorit ikonky
				IKmlIcon ikonka = plugin.Plugin.createIcon("");
				IKmlIcon ikonkaOver = plugin.Plugin.createIcon("");

				// nastaveni podle typu - prioritne mezicas, jinak obrazek, jinak popis, jinak zvuk
				int koho = -1;

				// Icon choice priority: split time 3, then picture 2, then description 1, then
				// sound 0.
				if (pntInterest.IsMeantime) koho = 3;
				else if (!String.IsNullOrEmpty(pntInterest.Image)) koho = 2;
				else if (!String.IsNullOrEmpty(pntInterest.Description)) koho = 1;
				else if (!String.IsNullOrEmpty(pntInterest.Sound)) koho = 0;

				// A point with only a name still gets the info icon.
				if (koho == -1 && !String.IsNullOrEmpty(pntInterest.Name))
				{
					// zadny z nazev, nastav pouze popis 
					koho = 1;
				}

				// podle zajimave veci nastav ikonku
				if (koho > -1)
				{
					switch (koho)
					{
						case 0:
							ikonka.setHref(Program.AADR_WEBSERVICE + "/imgs/sound.png");
							ikonkaOver.setHref(Program.AADR_WEBSERVICE + "/imgs/sound.png");
							break;
						case 1:
							ikonka.setHref(Program.AADR_WEBSERVICE + "/imgs/info.png");
							ikonkaOver.setHref(Program.AADR_WEBSERVICE + "/imgs/info.png");
							break;
						case 2:
							ikonka.setHref(Program.AADR_WEBSERVICE + "/imgs/camera.png");
							ikonkaOver.setHref(Program.AADR_WEBSERVICE + "/imgs/camera.png");
							break;
						case 3:
							ikonka.setHref(Program.AADR_WEBSERVICE + "/imgs/split.png");
							ikonkaOver.setHref(Program.AADR_WEBSERVICE + "/imgs/split.png");
							break;
						default:
							break;
					}
				}
				else
				{
					// neni co zobrazovat, konci
					this.Dispose();
					// Nothing to show: the marker is disposed and the rest of the setup is
					// skipped.
					return;
				}

				KmlStyleCoClass styl = plugin.Plugin.createStyle("");
				KmlStyleCoClass stylOver = plugin.Plugin.createStyle("");
				// The built-in balloon is hidden in both styles; the HTML string balloon created
				// below is used instead.
				styl.getBalloonStyle().setDisplayMode(plugin.Plugin.DISPLAY_HIDE);
				stylOver.getBalloonStyle().setDisplayMode(plugin.Plugin.DISPLAY_HIDE);

				// Normal style hides the label and the highlight style enlarges label and icon to
				// 1.5, so the name appears only on hover.
				styl.getLabelStyle().setScale(0);
				stylOver.getLabelStyle().setScale(1.5f);
				
				styl.getIconStyle().setIcon(ikonka);
				stylOver.getIconStyle().setIcon(ikonkaOver);
				styl.getIconStyle().setScale(1);
				stylOver.getIconStyle().setScale(1.5f);
				
				
				// Enabled before the style is applied so clicks on the marker are delivered.
				MouseUpEnabled = true;
				
				SetStyle(styl, stylOver);

				
				
				
				// podivat se na misto na trase
				
				// nastavit souradnice z trasy
				Double la = 0, lo = 0, al = 0;
				
				// Coordinates are only set when the track can resolve the distance; otherwise the
				// point stays at 0,0.
				if(t.GetLatLonFromDest(pntInterest.Distance,out la,out lo,out al) )
				{
					SetCoordinates(la, lo);
				}
				

				Boolean ok = true;
				
				// vytvoreni ballonu - pokud je to obrazek, tak s nim
				if (track.TrackFilePath != null)
				{
					// The image path is the images folder joined with the file name, with no
					// separator added, so ImagesDir must end with one.
					if (File.Exists(track.ImagesDir + pntInterest.Image))
					{
						// existuje obrazek, vypustit
						if (!File.Exists(track.ImagesDir + "sm_" + pntInterest.Image))
						{
							// je nutny jej udelat, priprava
							Image imgl = null;
							try
							{
								// A reduced copy named with the "sm_" prefix is made once and
								// reused when it already exists.
								imgl = Image.FromFile(track.ImagesDir + pntInterest.Image);
								TrackImage.MakeSmallTrackImage(imgl, track.ImagesDir + "sm_" + pntInterest.Image);
							}
							catch (Exception ex)
							{
								// A failed image load or resize falls back to the text-only
								// balloon below.
								Program.ProgramError(ex);
								// chyba
								ok = false;
							}
							finally
							{
								if (imgl != null) imgl.Dispose();
							}
						}

						if (ok)
						{
							// je vse OK, lze vytvorit obsah

							// vytvorit ballon
							bal = p.Plugin.createHtmlStringBalloon("");
							bal.setMaxWidth(300);
							bal.setMinHeight(300);
							bal.setFeature(place);
							
							

							// obsah ballonu
							StringBuilder sb = new StringBuilder();
							sb.Append(String.Format("<img src=\"file:///{0}\">", 
								WebUtility.HtmlEncode(track.ImagesDir + "sm_" + pntInterest.Image)).Replace("\\","/"));
							sb.Append(String.Format("<a href=\"file:///{0}\" target=\"_blank\">veliky obrazek</a><br>",
								WebUtility.HtmlEncode(track.ImagesDir + pntInterest.Image)).Replace("\\", "/"));

							// samotny obsah
							sb.Append(String.Format("<font size=15>{0}</font><br><font size=-2>{1}</font>", WebUtility.HtmlEncode(pntInterest.Name), WebUtility.HtmlEncode(pntInterest.Description)));

							// vlozeni textu
							bal.setContentString(sb.ToString());

						}
					}
					else
						ok = false;
				}
				else
					ok = false;

				// Covers a missing track file, a missing image and a failed resize: name and
				// description only, HTML-encoded.
				if (!ok)  // zadny obrazek, normalni ballon
				{
					// vytvorit ballon
					bal = p.Plugin.createHtmlStringBalloon("");
					bal.setMaxWidth(300);
					bal.setMinHeight(300);
					bal.setFeature(place);

					// vlozeni textu
					bal.setContentString(String.Format("<font size=15>{0}</font><br><font size=-2>{1}</font>", WebUtility.HtmlEncode(pntInterest.Name), WebUtility.HtmlEncode(pntInterest.Description)));
				}

			}
			catch (Exception ex)
			{
				if (plugin != null) plugin.CallGoogleFail(ex);
			}

			
			

		}


		/// <summary>
		/// Interni operace
		/// </summary>
		protected internal override void InternalClick(GEMouseEventArgs e)
		{
			base.InternalClick(e);
		}

		public InterestingPoint IneterstingPoint
		{
			get
			{
				return pntIneterest;
			}
		}


	}
}
