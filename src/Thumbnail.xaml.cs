using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ImageShop
{
    /// <summary>
    /// A UserControl that holds the full image along with a small
    /// thumbnail preview of it.
    /// </summary>
    public partial class Thumbnail : UserControl
    {
        private Image _img;

        public Thumbnail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the full original image as an Image object.
        /// </summary>
        public Image OriginalImage
        {
            get
            {
                return _img;
            }

            set
            {
                _img = value;
                // Built once from the image as it renders now; later changes to the original are
                // not reflected in the thumbnail. Setting null reaches the WriteableBitmap
                // constructor with a null element.
                ThumbnailImage.Source = new WriteableBitmap(_img, null);
            }
        }
    }
}
