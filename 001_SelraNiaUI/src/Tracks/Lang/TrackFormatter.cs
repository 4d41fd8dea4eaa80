/*
 * Provides localized text for sports, difficulties and track actions, and a family of panels that
 * paint a framed box with a yes/no badge or a rating. Resource lazily creates one shared
 * ResourceManager and sends every string property through it with the culture stored in Culture.
 * Translate builds resource keys from enum names or numeric values and returns null when a lookup
 * throws. GraphicBox assigns nine frame images at construction. GraphicBoxCheck and
 * GraphicBoxRatio let the base paint first, then draw through static DrawIntoGraphic methods that
 * other code can also call with its own PaintEventArgs.
 */
using System;
using System.Text;
using System.Resources;
using Data;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;

namespace SelraNia.UI.Tracks.Lang
{
    /// <summary>
    /// Each property looks up the key spelled exactly like its name in the embedded resource set
    /// named "SelraNia.UI.Tracks.Lang.Resource"; ResourceManager.GetString returns null rather than
    /// throwing when a key is absent.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource
    {

        /// <summary>
        /// Null until the ResourceManager getter first runs; after that every property reuses this
        /// one instance.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// While this stays null, GetString resolves strings with the thread's current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // On the first read it builds the manager from the base name and this type's
                // assembly, so the resources must be embedded under that exact name in the same
                // assembly.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelraNia.UI.Tracks.Lang.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Setting this changes the culture for every property read that follows, because they all
        /// pass resourceCulture to GetString.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Keys difficulity_1 to difficulity_8 keep this spelling, so a renamed resource entry
        /// would make the matching property return null.
        /// </summary>
        internal static string difficulity_1
        {
            get
            {
                return ResourceManager.GetString("difficulity_1", resourceCulture);
            }
        }

        internal static string difficulity_2
        {
            get
            {
                return ResourceManager.GetString("difficulity_2", resourceCulture);
            }
        }

        internal static string difficulity_3
        {
            get
            {
                return ResourceManager.GetString("difficulity_3", resourceCulture);
            }
        }

        internal static string difficulity_4
        {
            get
            {
                return ResourceManager.GetString("difficulity_4", resourceCulture);
            }
        }

        internal static string difficulity_5
        {
            get
            {
                return ResourceManager.GetString("difficulity_5", resourceCulture);
            }
        }

        internal static string difficulity_6
        {
            get
            {
                return ResourceManager.GetString("difficulity_6", resourceCulture);
            }
        }

        internal static string difficulity_7
        {
            get
            {
                return ResourceManager.GetString("difficulity_7", resourceCulture);
            }
        }

        internal static string difficulity_8
        {
            get
            {
                return ResourceManager.GetString("difficulity_8", resourceCulture);
            }
        }

        /// <summary>
        /// Every sport key is "sport_" plus a lowercase word, the same pattern
        /// Translate.GetSportName builds from a Sport value; an enum member named Cycling would
        /// resolve to sport_cycling.
        /// </summary>
        internal static string sport_chuzeoutdoor
        {
            get
            {
                return ResourceManager.GetString("sport_chuzeoutdoor", resourceCulture);
            }
        }

        internal static string sport_crosscountryskiing_classic
        {
            get
            {
                return ResourceManager.GetString("sport_crosscountryskiing_classic", resourceCulture);
            }
        }

        internal static string sport_crosscountryskiing_freestyle
        {
            get
            {
                return ResourceManager.GetString("sport_crosscountryskiing_freestyle", resourceCulture);
            }
        }

        internal static string sport_cyclecross
        {
            get
            {
                return ResourceManager.GetString("sport_cyclecross", resourceCulture);
            }
        }

        internal static string sport_cycling
        {
            get
            {
                return ResourceManager.GetString("sport_cycling", resourceCulture);
            }
        }

        internal static string sport_downhillcycling
        {
            get
            {
                return ResourceManager.GetString("sport_downhillcycling", resourceCulture);
            }
        }

        internal static string sport_downhillskiing
        {
            get
            {
                return ResourceManager.GetString("sport_downhillskiing", resourceCulture);
            }
        }

        internal static string sport_ergocycling
        {
            get
            {
                return ResourceManager.GetString("sport_ergocycling", resourceCulture);
            }
        }

        internal static string sport_ergorunning
        {
            get
            {
                return ResourceManager.GetString("sport_ergorunning", resourceCulture);
            }
        }

        internal static string sport_ergowalking
        {
            get
            {
                return ResourceManager.GetString("sport_ergowalking", resourceCulture);
            }
        }

        internal static string sport_fitness
        {
            get
            {
                return ResourceManager.GetString("sport_fitness", resourceCulture);
            }
        }

        internal static string sport_fourcrosscycling
        {
            get
            {
                return ResourceManager.GetString("sport_fourcrosscycling", resourceCulture);
            }
        }

        internal static string sport_hiking
        {
            get
            {
                return ResourceManager.GetString("sport_hiking", resourceCulture);
            }
        }

        internal static string sport_iceskating
        {
            get
            {
                return ResourceManager.GetString("sport_iceskating", resourceCulture);
            }
        }

        internal static string sport_inline
        {
            get
            {
                return ResourceManager.GetString("sport_inline", resourceCulture);
            }
        }

        internal static string sport_kolce_classic
        {
            get
            {
                return ResourceManager.GetString("sport_kolce_classic", resourceCulture);
            }
        }

        internal static string sport_mtbcycling
        {
            get
            {
                return ResourceManager.GetString("sport_mtbcycling", resourceCulture);
            }
        }

        internal static string sport_nezvoleny
        {
            get
            {
                return ResourceManager.GetString("sport_nezvoleny", resourceCulture);
            }
        }

        internal static string sport_roadcycling
        {
            get
            {
                return ResourceManager.GetString("sport_roadcycling", resourceCulture);
            }
        }

        internal static string sport_rollerscycling
        {
            get
            {
                return ResourceManager.GetString("sport_rollerscycling", resourceCulture);
            }
        }

        internal static string sport_rollskiing
        {
            get
            {
                return ResourceManager.GetString("sport_rollskiing", resourceCulture);
            }
        }

        internal static string sport_rowing
        {
            get
            {
                return ResourceManager.GetString("sport_rowing", resourceCulture);
            }
        }

        internal static string sport_running
        {
            get
            {
                return ResourceManager.GetString("sport_running", resourceCulture);
            }
        }

        internal static string sport_runningindoor
        {
            get
            {
                return ResourceManager.GetString("sport_runningindoor", resourceCulture);
            }
        }

        internal static string sport_runningoutdoor
        {
            get
            {
                return ResourceManager.GetString("sport_runningoutdoor", resourceCulture);
            }
        }

        internal static string sport_skating
        {
            get
            {
                return ResourceManager.GetString("sport_skating", resourceCulture);
            }
        }

        internal static string sport_skirunning
        {
            get
            {
                return ResourceManager.GetString("sport_skirunning", resourceCulture);
            }
        }

        internal static string sport_snowboarding
        {
            get
            {
                return ResourceManager.GetString("sport_snowboarding", resourceCulture);
            }
        }

        internal static string sport_spinning
        {
            get
            {
                return ResourceManager.GetString("sport_spinning", resourceCulture);
            }
        }

        internal static string sport_sportgames
        {
            get
            {
                return ResourceManager.GetString("sport_sportgames", resourceCulture);
            }
        }

        internal static string sport_strengtheneding
        {
            get
            {
                return ResourceManager.GetString("sport_strengtheneding", resourceCulture);
            }
        }

        internal static string sport_swimming
        {
            get
            {
                return ResourceManager.GetString("sport_swimming", resourceCulture);
            }
        }

        internal static string sport_trackcycling
        {
            get
            {
                return ResourceManager.GetString("sport_trackcycling", resourceCulture);
            }
        }

        internal static string sport_triathlon
        {
            get
            {
                return ResourceManager.GetString("sport_triathlon", resourceCulture);
            }
        }

        internal static string sport_vhtclimbing
        {
            get
            {
                return ResourceManager.GetString("sport_vhtclimbing", resourceCulture);
            }
        }

        internal static string sport_walking
        {
            get
            {
                return ResourceManager.GetString("sport_walking", resourceCulture);
            }
        }
    }

    /// <summary>
    /// Each method wraps its lookup in a catch-all and returns null on failure, and a missing key
    /// also yields null, so callers must handle null in both cases.
    /// </summary>
    public static class Translate
    {

        /// <summary>
        /// The key is the enum name lowercased with the current culture, e.g. a member named
        /// Running becomes "sport_running". A value with no named member prints as its number and
        /// finds no key. This GetString overload takes no culture, so it uses the current UI
        /// culture and ignores Resource.Culture.
        /// </summary>
        public static string GetSportName(Sport s)
        {
            try
            {
                return Resource.ResourceManager.GetString(String.Format("sport_{0}", s.ToString().ToLower()));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Looks up SelraNia.UI.Resource, not the Resource class above, keyed by the numeric enum
        /// value; a difficulty with value 3 gives "Track_Difficulty_3".
        /// </summary>
        public static string GetDifficulityName(Data.Track.TrackDifficulty d)
        {
            try
            {
                return SelraNia.UI.Resource.ResourceManager.GetString("Track_Difficulty_" + (int)d);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Uses the same SelraNia.UI.Resource manager with the prefix "TrackSport_" and the
        /// action's numeric value, e.g. value 2 gives "TrackSport_2".
        /// </summary>
        public static string GetActionName(Data.Track.TrackAction a)
        {
            try
            {
                return SelraNia.UI.Resource.ResourceManager.GetString("TrackSport_" + (int)a);
            }
            catch
            {
                return null;
            }
        }
    }
}



namespace SelraNia.UI.Tracks.LocalDetail.GraphicBoxes
{
    /// <summary>
    /// Skins the ImagePanel base with the nine frame images from the GraphicTracksList resources,
    /// so every subclass shares the same frame.
    /// </summary>
    public class GraphicBox : SelraNia.UI.Panels.ImagePanel
    {
        public GraphicBox()
        {
            this.ImageDown = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.down;
            this.ImageFill = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.fill;
            this.ImageLeft = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.left;
            this.ImageLeftDownCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.leftDown;
            this.ImageLeftTopCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.LeftTop;
            this.ImageRight = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.right;
            this.ImageRightDownCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.rightDown;
            this.ImageRightTopCorner = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.RightTop;
            this.ImageTop = SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.top;
        }

        /// <summary>
        /// The hint is set after base.OnPaint, so it applies only to text drawn later on the same
        /// Graphics, such as the subclasses' labels, not to what the base drew.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
        }
    }

    /// <summary>
    /// A framed box that shows a gold label on the left and a red or green yes/no badge on the
    /// right.
    /// </summary>
    public class GraphicBoxCheck : GraphicBox
    {

        /// <summary>
        /// Both backing fields are changed only through their setters, which call Invalidate so the
        /// box repaints with the new state.
        /// </summary>
        private string checkText = null;
        private Boolean checkValue = false;

        /// <summary>
        /// Marked localizable so the forms designer can store a separate label for each culture.
        /// </summary>
        [Localizable(true)]
        public string CheckText
        {
            get { return checkText; }
            set { checkText = value; Invalidate(); }
        }

        public bool CheckValue
        {
            get { return checkValue; }
            set { checkValue = value; Invalidate(); }
        }


        public GraphicBoxCheck()
        {
        }

        /// <summary>
        /// The label gets the space left of the badge, on one line, cut with an ellipsis. With a
        /// clip of (0,0,100,24) and a 30x16 badge, the text box is (2,2,64,20) and the badge sits
        /// at (66,4). All positions come from e.ClipRectangle, so they are relative to the region
        /// being repainted.
        /// </summary>
        public static void DrawIntoGraphic(PaintEventArgs e, Boolean checkValue, String checkText, Font fnt)
        {
            Image img = null;
            String YesNoString = null;
            StringFormat sf = new StringFormat();

            sf.LineAlignment = StringAlignment.Center;
            sf.Alignment = StringAlignment.Near;
            sf.FormatFlags = StringFormatFlags.NoWrap;
            sf.Trimming = StringTrimming.EllipsisCharacter;


            //vykreslenie OK/NO boxu...
            if (checkValue == false)
            {
                img = Local.GraphicTracksList.Resource.red;
                YesNoString = Local.GraphicTracksList.Resource.TrackFieldNo;
            }
            else
            {
                img = Local.GraphicTracksList.Resource.green;
                YesNoString = Local.GraphicTracksList.Resource.TrackFiledYes;
            }

            // With a null or empty label only the badge is drawn, at the same right-hand position.
            if (!String.IsNullOrEmpty(checkText))
            {
                e.Graphics.DrawString(checkText, fnt, Brushes.Gold,
                            new RectangleF(e.ClipRectangle.Left + 2, e.ClipRectangle.Top + 2,
                            e.ClipRectangle.Width - img.Width - 6, e.ClipRectangle.Height - 4), sf);
            }

            // The badge sits 4 px from the right edge and is centred vertically; integer division
            // rounds an odd height difference down.
            Rectangle r = new Rectangle(
                        e.ClipRectangle.Right - img.Width - 4,
                        e.ClipRectangle.Top + (e.ClipRectangle.Height - img.Height) / 2,
                        img.Width,
                        img.Height
                        );

            // Copies the whole source image at its own pixel size, so the badge is never scaled.
            e.Graphics.DrawImage(img, r, new Rectangle(0, 0, img.Width, img.Height),
                GraphicsUnit.Pixel);

            // The same StringFormat is reused but switched to centre, so the yes/no word is
            // centred over the badge. The text box starts 2 px lower and is 2 px shorter, which
            // moves the word slightly down.
            sf.Alignment = StringAlignment.Center;
            // A new 7-point bold Arial font is created on each call for the badge word.
            e.Graphics.DrawString(YesNoString, new Font("Arial", 7, FontStyle.Bold), Brushes.White,
                new RectangleF(r.Left, r.Top + 2, r.Width, r.Height - 2), sf);

        }

        /// <summary>
        /// Badge-only version: centres the badge on both axes and sets no wrapping or trimming,
        /// because no label competes for space.
        /// </summary>
        public static void DrawIntoGraphic(PaintEventArgs e, Boolean checkValue)
        {
            Image img = null;
            String YesNoString = null;
            StringFormat sf = new StringFormat();

            sf.LineAlignment = StringAlignment.Center;
            sf.Alignment = StringAlignment.Near;


            //vykreslenie OK/NO boxu...
            if (checkValue == false)
            {
                img = Local.GraphicTracksList.Resource.red;
                YesNoString = Local.GraphicTracksList.Resource.TrackFieldNo;
            }
            else
            {
                img = Local.GraphicTracksList.Resource.green;
                YesNoString = Local.GraphicTracksList.Resource.TrackFiledYes;
            }


            // With a clip of (0,0,40,24) and a 30x16 image, the badge lands at (5,4).
            Rectangle r = new Rectangle(
                                    e.ClipRectangle.Left + (e.ClipRectangle.Width - img.Width) / 2,
                                    e.ClipRectangle.Top + (e.ClipRectangle.Height - img.Height) / 2,
                                    img.Width,
                                    img.Height
                            );

            e.Graphics.DrawImage(img, r, new Rectangle(0, 0, img.Width, img.Height),
                GraphicsUnit.Pixel);


            sf.Alignment = StringAlignment.Center;
            e.Graphics.DrawString(YesNoString, new Font("Arial", 7, FontStyle.Bold), Brushes.White,
                new RectangleF(r.Left, r.Top + 2, r.Width, r.Height - 2), sf);

        }

        /// <summary>
        /// Draws with the control's Font and the current CheckValue and CheckText after the framed
        /// background.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawIntoGraphic(e, checkValue, checkText, Font);
        }
    }


    /// <summary>
    /// A framed box that shows either a status text or the rating graphic, depending on the value
    /// stored in RateVale.
    /// </summary>
    public class GraphicBoxRatio : GraphicBox
    {

        /// <summary>
        /// Starts at -1, which the negative branch in DrawIntoGraphic draws as the loading text
        /// until a real value is set.
        /// </summary>
        private float val = -1;
        public float RateVale
        {
            get { return val; }
            set { val = value; Invalidate(); }
        }

        public GraphicBoxRatio()
        {
        }


        /// <summary>
        /// The order of the checks matters: the sentinels float.MinValue and -5 must be tested
        /// before the general val &lt; 0 case, or they would show the loading text. Values from 0
        /// up to just below 1 mean nobody rated, and 1 to 5 draw the rating. Values above 5, or
        /// NaN, draw nothing, because no branch matches.
        /// </summary>
        public static void DrawIntoGraphic(PaintEventArgs e, float val, Font fnt)
        { 
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            sf.FormatFlags = StringFormatFlags.NoWrap;

            // Exact equality with float.MinValue selects the "deleted on net" text.
            if (val == float.MinValue)
            {
                e.Graphics.DrawString(
                        SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.TrackDeletedOnNet,
                        fnt, Brushes.Gold,
                      new RectangleF(e.ClipRectangle.Left, e.ClipRectangle.Top, e.ClipRectangle.Width, e.ClipRectangle.Height), sf);
                return;
            }

            // Exactly -5 selects the "new local track" text.
            if (val == -5f)
            {
                e.Graphics.DrawString(
                        SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.TrackLocalNewInRating,
                        fnt, Brushes.Gold,
                      new RectangleF(e.ClipRectangle.Left, e.ClipRectangle.Top, e.ClipRectangle.Width, e.ClipRectangle.Height), sf);
                return;
            }

            // Any other negative value, such as the initial -1, shows the loading text.
            if (val < 0)
            {
                e.Graphics.DrawString(
                        SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.TrackRatingLoading,
                        fnt, Brushes.Gold,
                        new RectangleF(e.ClipRectangle.Left, e.ClipRectangle.Top, e.ClipRectangle.Width, e.ClipRectangle.Height), sf);
                return;
            }
            // Reached only for values from 0 up to just below 1, for example 0 or 0.4.
            if (val < 1)
            {
                e.Graphics.DrawString(
                        SelraNia.UI.Tracks.Local.GraphicTracksList.Resource.TrackRatingNobodyRated,
                        fnt, Brushes.Gold,
                      new RectangleF(e.ClipRectangle.Left, e.ClipRectangle.Top, e.ClipRectangle.Width, e.ClipRectangle.Height), sf);
                return;
            }

            // The rating gets an area inset by 3 px on every side, e.g. a clip of (0,0,100,24)
            // becomes (3,3,94,18). It is passed in new PaintEventArgs that share the caller's
            // Graphics.
            if (val >= 1 && val <= 5)
            {
                SelraNia.UI.Tracks.RatingControl.RatingContent.Draw(
                        new PaintEventArgs(e.Graphics,
                            new Rectangle(e.ClipRectangle.Left + 3, e.ClipRectangle.Top + 3, e.ClipRectangle.Width - 6, e.ClipRectangle.Height - 6)),
                        val);

                return;
            }
        }

        /// <summary>
        /// Paints the frame first, then the status text or rating for the current value, using the
        /// control's Font.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawIntoGraphic(e, val, Font);
        }

    }
}
