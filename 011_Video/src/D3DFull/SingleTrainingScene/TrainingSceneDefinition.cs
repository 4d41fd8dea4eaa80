using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Runtime.Remoting.Messaging;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;


namespace Video.D3DFull.SingleTrainingScene
{
    // Размещение элементов сцены тренировки
    public class TrainingSceneDefinition
    {
        // Профайл
        // Положение профайла на поверхности рендера
        private Rectangle rectProfile=Rectangle.Empty;
        // Изображение профайла
        private Bitmap btmpProfile = null;
        // Размер маркера, указывающего профайл
        private Size profileCursorSize = Size.Empty;

        // Координаты объема растра, сопоставляемого с каадром
        private Rectangle rectBoxPause = Rectangle.Empty;
        /// <summary>
        /// Exposed as RectBoxStartWin and stays Rectangle.Empty until it is assigned.
        /// </summary>
        private Rectangle rectBoxStart = Rectangle.Empty;
        /// <summary>
        /// Exposed as RectBoxSecondaryWin. Whether the secondary window is drawn is set separately
        /// through DrawSecondaryWindow.
        /// </summary>
        private Rectangle rectBoxSecWin = Rectangle.Empty;

        // Разместить поверхность для прорисовки кадров во второстепенном окне
        private bool drawSecWindowBorder=true;

        // Рисовать профайл
        private bool drawProfile=true;

        // Возможность переключения режимов тренировки
        private bool modeChangeEnabled = true;
        // Координаты визуализации кнопки переключения режимов тренировки
        private Rectangle rectButtonMode=Rectangle.Empty;
        // Область нажатия кнопки переключения режимов тренировки
        private Rectangle rectButtomModeClick=Rectangle.Empty;

        // Координаты объема растра, сопоставляемого со вторым окном видеоряда
        private Rectangle rectSecWindow = Rectangle.Empty;


        // Координаты визуализации кнопки настроек
        private Rectangle rectButtonSettings = Rectangle.Empty;
        // Координаты визуализации стартовой кнопки
        private Rectangle rectButtonPlay = Rectangle.Empty;
        // Координаты визуализации кнопки выхода
        private Rectangle rectButtonExit = Rectangle.Empty;

        /// <summary>
        /// These bitmaps are owned by this object and disposed by their setters when replaced.
        /// BitmapProfile is different: its setter stores the image without disposing the old one.
        /// </summary>
        private Bitmap btmpModeChangeNormal = null;
        private Bitmap btmpModeChangeFocused = null;
        private Bitmap btmpSecWindowBorder = null;
        private Bitmap btmpStartBorder = null;
        private Bitmap btmpPauseBorder = null;

        #region Элементы управления
        // Координаты прорисовки информации о времени
        private Rectangle rectTimePanel=Rectangle.Empty;
        /// <summary>
        /// Holds the value exposed as RectTimePanelDrawValue. It is kept separate from
        /// rectTimePanel, the screen area of the time panel.
        /// </summary>
        private Rectangle rectTimePanelDraw=Rectangle.Empty;
        // Координаты прорисовки панели управления тренировкой
        private Rectangle rectControlPanel=Rectangle.Empty;
        // Бекенд для панели времени
        private Bitmap btmpTimePanel = null;
        // Бекенд для панели управления тренировкой
        private Bitmap btmpControlPanel = null;
        // Рисовать элементы управления тренировкой
        private bool drawElemets=false;
        #endregion

        // Координаты стартового окна на поверхности рендера
        public Rectangle RectBoxStartWin { get { return rectBoxStart; } set { rectBoxStart = value; } }
        // Возможность переключения режимов тренировки
        public bool ModeChangeEnabled { get { return modeChangeEnabled; } set { modeChangeEnabled = value; } }
        // Координаты панели управления тренировкой
        public Rectangle RectControlPanel { get { return rectControlPanel; } set { rectControlPanel = value; } }
        // Координаты область на экране для отображения времени
        public Rectangle RectTimePanel { get { return rectTimePanel; } set { rectTimePanel = value; } }
        // Координаты прорисовки таймера
        public Rectangle RectTimePanelDrawValue { get { return rectTimePanelDraw; } set { rectTimePanelDraw = value; } }

        // Разместить поверхность для прорисовки кадров во второстепенном окне
        public bool DrawSecondaryWindow { get { return drawSecWindowBorder; } set { drawSecWindowBorder = value; } }
        // Координаты окна паузы на поверхности рендера
        public Rectangle RectBoxPauseWin { get { return rectBoxPause; } set { rectBoxPause = value; } }
        // Координаты второстепенного окна на поверхности рендера
        public Rectangle RectBoxSecondaryWin { get { return rectBoxSecWin; } set { rectBoxSecWin = value; } }

        // Изображение рамки стартового окна
        public Bitmap BitmapBoxStartWin { get { return btmpStartBorder; } set { if (btmpStartBorder == value) return; if(btmpStartBorder!=null) btmpStartBorder.Dispose(); btmpStartBorder = value; } }
        //Бекенд для панели управления
        public Bitmap BitmapControlPanel { get { return btmpControlPanel; } set { if (btmpControlPanel == value) return; if (btmpControlPanel != null) btmpControlPanel.Dispose(); btmpControlPanel = value; } }
        // Бекенд для панели времени
        public Bitmap BitmapTimePanel { get { return btmpTimePanel; } set { if (btmpTimePanel == value) return; if (btmpTimePanel != null) btmpTimePanel.Dispose(); btmpTimePanel = value; } }
        // Изображение рамки окна паузы
        public Bitmap BitmapBoxPauseWin { get { return btmpPauseBorder; } set { if (btmpPauseBorder == value) return; if(btmpPauseBorder!=null) btmpPauseBorder.Dispose(); btmpPauseBorder = value; } }

        // Изображение рамки второстепенного окна
        public Bitmap BitmapBoxSecondaryWin { get { return btmpSecWindowBorder; } set { if (btmpSecWindowBorder == value) return; if(btmpSecWindowBorder!=null) btmpSecWindowBorder.Dispose(); btmpSecWindowBorder = value; } }

        // Координаты визуализации кнопки переключения режимов тренировки
        public Rectangle RectButtonModeChange { get { return rectButtonMode; } set { rectButtonMode = value; } }
        // Область нажатия кнопки переключения режимов тренировки
        public Rectangle RectButtonModeChangeClick { get { return rectButtomModeClick; } set { rectButtomModeClick = value; } }




        // Изображения кнопки изменения режима тренировки
        public Bitmap BitmapButtonChangeNormal { get { return btmpModeChangeNormal; } set { 
            // Assigning the bitmap already held must return here, or the next line would dispose
            // the image that is being kept.
            if (btmpModeChangeNormal == value) return; 
            // The setter takes ownership: the previous bitmap is disposed on replacement,
            // including when null is assigned, so callers must not go on using an image after
            // replacing it.
            if(btmpModeChangeNormal!=null) btmpModeChangeNormal.Dispose(); 
            btmpModeChangeNormal = value; }}
        // Изображение кнопки изменения режима тренировки в фокусе
        public Bitmap BitmapButtonChangeFocused { get { return btmpModeChangeFocused; } set { if (btmpModeChangeFocused == value) return; if(btmpModeChangeFocused!=null) btmpModeChangeFocused.Dispose(); btmpModeChangeFocused = value; } }


        // Размер маркера, указывающего профайл
        public Size ProfileCursorSize { get { return profileCursorSize; } set { profileCursorSize = value; } }
        // Изображение профайла
        public Bitmap BitmapProfile { get { return btmpProfile; } set { btmpProfile = value; } }
        // Координаты профайла на поверхности рендера
        public Rectangle RectProfile { get { return rectProfile; } set { rectProfile = value; } }
        // Координаты визуализации кнопки выхода
        public Rectangle RectButtonExit { get { return rectButtonExit; } set { rectButtonExit = value; } }
        // Координаты визуализации стартовой кнопки
        public Rectangle RectButtonPlay { get { return rectButtonPlay; } set { rectButtonPlay = value; } }
        // Координаты визуализации кнопки настроек
        public Rectangle RectButtonSettings { get { return rectButtonSettings; } set { rectButtonSettings = value; } }

        // Нарисовать вспомогательные элементы
        public bool DrawElements { get { return drawElemets; } set { if (drawElemets == value) return; drawElemets = value;
        // Raised only on an actual change, so assigning the current value again notifies no one.
        // EventArgs is passed as null.
        if (OnVisibleChange != null) OnVisibleChange(this, null);
        } }
        // Выборочно рисовать элементы
        public bool DrawProfile { get { return drawProfile; } set { drawProfile = value; } }


        // Евент на смену видимости
        internal event EventHandler OnVisibleChange;
        // Евент на сброс
        internal event EventHandler OnReset;
        /// <summary>
        /// These public events can only be raised through the internal _Call methods, so only code
        /// in this assembly can fire them. Handlers receive null EventArgs.
        /// </summary>
        public event EventHandler OnEndClick;
        public event EventHandler OnModeChangeClick;
        public event EventHandler OnPlayPauseClick;
        public event EventHandler OnSettingsClick;


        // Сброс
        public void ResetScene() {
            // Only raises OnReset. No rectangle, bitmap or flag held here is changed.
            if (OnReset != null) OnReset(this, null);
        }
        // Вызов события кнопки выхода
        internal void _CallButtonExitClick()
        {
            // Does nothing when no handler is subscribed.
            if (OnEndClick != null) OnEndClick(this, null);
        }
        // Вызов события кнопки смены режима тренировки
        internal void _CallModeChangeClick()
        {
            // Raised regardless of ModeChangeEnabled; this method does not read that flag.
            if (OnModeChangeClick != null) OnModeChangeClick(this, null);
        }

        // Вызов события кнопки на вызов настроек
        internal void _CallSettingsClick()
        {
            if (OnSettingsClick != null) OnSettingsClick(this, null);
        }
        // Вызов кнопки запуска/паузы
        internal void _CallPlayPauseClick()
        {
            if (OnPlayPauseClick != null) OnPlayPauseClick(this, null);
        }


    }
}
