using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace RaltaLia.Windows.Forms
{
    /// <summary>
    /// Classe mère des objets pouvant être dessinés dans une zone de dessin
    /// </summary>
    /// 
    internal abstract class LVGraphicDrawable
    {
        #region Members
        /// <summary>
        /// Contient les Objets Listés associés au tableau de Widgets
        /// </summary>
        protected ArrayList mObjectsList;
        /// <summary>
        /// La couleur associée à la zone de dessin
        /// </summary>
        protected Color mBackgroundColor;
        /// <summary>
        /// La taille de la fenêtre de dessin dans laquelle sont dessinés les widgets
        /// </summary>
        protected Size mWindowSize;
        /// <summary>
        /// La taille visible de la fenêtre de dessin dans laquelle sont dessinés les widgets
        /// </summary>
        protected Size mVisibleWindowSize;
        /// <summary>
        /// La position visible de la fenêtre de dessin dans laquelle sont dessinés les widgets
        /// </summary>
        protected Point mVisibleWindowLocation;
        /// <summary>
        /// Le stylo de dessin des contours d'ellipses et de rectangles
        /// </summary>
        protected Pen mPen;

        /// <summary>
        /// The value is only stored here; Draw takes its Graphics as a parameter instead.
        /// </summary>
        protected Graphics parentGraphics;

        // Correspond à la caractéristique qui définit si l'objet est dessiné dans la fenêtre de dessin. En mode masqué, il n'apparaît pas de niveau.
        protected bool mDoDraw;

        // Correspond à l'identification majeur de l'objet du tableau
        protected int majorId;
        // Correspond à l'identification mineur de l'objet dans du tableau
        protected int minorId;
        #endregion Members
        #region Constructors
        /// <summary>
        /// Objects start drawable, with both ids at -1 until a parent sets them. The pen is black
        /// and one unit wide.
        /// </summary>
        public LVGraphicDrawable()
        {
            this.mDoDraw = true;

            this.majorId = -1;
            this.minorId = -1;

            this.mPen = new Pen(Color.Black, 1);
            this.mBackgroundColor = Color.White;
            this.mObjectsList = new ArrayList();
        }

        /// <summary>
        /// The pen behind ItemColor and LineWidth is released only when the object is finalized;
        /// the class has no Dispose.
        /// </summary>
        ~LVGraphicDrawable()
        {
            this.mPen.Dispose();
        }
        #endregion Constructors

        #region Accessors
        /// <summary>
        /// Définition de la couleur de la zone de dessin
        /// </summary>
        public Color BackgroundColor
        {
            get
            {
                return this.mBackgroundColor;
            }
            set
            {
                this.mBackgroundColor = value;
            }
        }

        /// <summary>
        /// Définit si l'objet est dessiné dans la zone de dessin
        /// </summary>
        public bool DoDraw
        {
            get
            {
                return this.mDoDraw;
            }
            set
            {
                this.mDoDraw = value;
            }
        }

        /// <summary>
        /// Définition de la couleur par défaut des éléments graphiques
        /// </summary>
        public Color ItemColor
        {
            get
            {
                // Locking on the pen makes colour and width changes exclusive of each other. In
                // this class only these accessors take the lock.
                lock (mPen)
                {
                    return this.mPen.Color;
                }
            }
            set
            {
                lock (mPen)
                {
                    this.mPen.Color = value;
                }
            }
        }

        /// <summary>
        /// Définit la largeur de ligne par défaut des éléments graphiques
        /// </summary>
        public float LineWidth
        {
            get
            {
                lock (mPen)
                {
                    return this.mPen.Width;
                }
            }
            set
            {
                lock (mPen)
                {
                    this.mPen.Width = value;
                }
            }
        }

        /// <summary>
        /// Définition de la taille de la zone de dessin
        /// </summary>
        public virtual Size WindowSize
        {
            get
            {
                return this.mWindowSize;
            }
            set
            {
                // The size is passed recursively to every child. Every entry of mObjectsList must
                // be an LVGraphicDrawable, or the cast throws InvalidCastException.
                this.mWindowSize = value;
                // Propagation de la valeur aux objets fils
                for (int i = 0; i < this.mObjectsList.Count; ++i)
                {
                    ((LVGraphicDrawable)this.mObjectsList[i]).WindowSize = value;
                }
            }
        }

        /// <summary>
        /// Définition de la taille visible de la zone de dessin
        /// </summary>
        public virtual Size VisibleWindowSize
        {
            get
            {
                return this.mVisibleWindowSize;
            }
            set
            {
                // Passed recursively to every child, as for WindowSize.
                this.mVisibleWindowSize = value;
                // Propagation de la valeur aux objets fils
                for (int i = 0; i < this.mObjectsList.Count; ++i)
                {
                    ((LVGraphicDrawable)this.mObjectsList[i]).VisibleWindowSize = value;
                }
            }
        }

        /// <summary>
        /// Définition de la position visible de la zone de dessin
        /// </summary>
        public virtual Point VisibleWindowLocation
        {
            get
            {
                return this.mVisibleWindowLocation;
            }
            set
            {
                // Passed recursively to every child, as for WindowSize.
                this.mVisibleWindowLocation = value;
                // Propagation de la valeur aux objets fils
                for (int i = 0; i < this.mObjectsList.Count; ++i)
                {
                    ((LVGraphicDrawable)this.mObjectsList[i]).VisibleWindowLocation = value;
                }
            }
        }
        #endregion Accessors
        #region Methods
        /// <summary>
        /// Correspond à l'action de dessin de l'objet. La méthode boucle sur chacun des items du tableau appelant la méthode de dessin
        /// </summary>
        public virtual void Draw(Graphics g)
        {
            // Children are drawn in list order, so later entries paint over earlier ones. A child
            // with DoDraw false is skipped together with all of its own children.
            for (int i = 0; i < this.mObjectsList.Count; ++i)
            {
                if (((LVGraphicDrawable)this.mObjectsList[i]).DoDraw)
                {
                    ((LVGraphicDrawable)this.mObjectsList[i]).Draw(g);
                }
            }
        }

        /// <summary>
        /// Correspond à l'accessor sur le tableau contenant les sous objets
        /// </summary>
        public ArrayList Objects
        {
            // This is the live list, not a copy: anything added here is iterated by Draw and by
            // the size setters.
            get
            {
                return this.mObjectsList;
            }
        }

        /// <summary>
        /// Correspond à l'identificateur majeur de l'objet qui sera utilisé dans le parent DLVTablePanel
        /// </summary>
        public int MajorId
        {
            get
            {
                return this.majorId;
            }
            set
            {
                this.majorId = value;
            }
        }

        /// <summary>
        /// Correspond à l'identificateur mineur de l'objet qui sera utilisé dans le parent DLVTablePanel
        /// </summary>
        public int MinorId
        {
            get
            {
                return this.minorId;
            }
            set
            {
                this.minorId = value;
            }
        }

        /// <summary>
        /// Correspond au parentgraphics
        /// </summary>
        public Graphics ParentGraphics
        {
            get
            {
                return this.parentGraphics;
            }
            set
            {
                this.parentGraphics = value;
            }
        }




        #endregion Methods
    }
}
