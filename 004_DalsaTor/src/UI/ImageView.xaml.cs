/*
 * Shows one picture at a time from a static list of picture URLs, kept alongside a static list in
 * which a non-empty entry marks a picture not yet downloaded. Callers fill both lists through the
 * static setters. The query string supplies the start index, and Loaded draws the picture, the
 * counter and the arrows. Redraw is the one path to another index; the arrow taps, the tile tap
 * and a horizontal drag over the big picture all use it. A marked picture shows a placeholder
 * while a WebClient download runs, and the result is shown only if that index is still current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Net.NetworkInformation;
using DalsaTor.ViewModels;
using Microsoft.Phone.Tasks;
using System.Windows.Resources;
using System.Windows.Media.Imaging;
using SyteNia;
using System.Windows.Threading;
using System.ComponentModel;
using Microsoft.Phone.Shell;

namespace DalsaTor.UI
{
    public partial class ImageView : Controls.BasePage
    {
        /// <summary>
        /// Shared by every ImageView instance and replaced by reference in SetPicturesList; when it
        /// is empty, Loaded draws nothing.
        /// </summary>
        private static List<string> pictures = new List<string>();
        /// <summary>
        /// Indexed alongside pictures: SetBigPicture reads defaultPictures[index] for each index it
        /// shows, so it needs at least as many entries as pictures. A non-empty entry means
        /// download first; an empty one means load the URL directly.
        /// </summary>
        private static List<string> defaultPictures = new List<string>();
        /// <summary>
        /// Per-page state: the current index, the count, the arrow image paths and the downloaded
        /// image.
        /// </summary>
        ImageViewData ImageData = new ImageViewData();
        public ImageView()
        {
            Debugs.Print("Begin:ImageView");
            InitializeComponent();

            PhonePageExtras(this);
            this.Loaded += new RoutedEventHandler(ImageView_Loaded);
            Debugs.Print("End:ImageView");
        }

        /// <summary>
        /// With defaultIcon true, entries are appended in call order and index matters only when it
        /// is 0, which clears the list first, so calls must run 0, 1, 2 and so on to line up with
        /// pictures. With false, the entry at index is emptied so later visits skip the download.
        /// </summary>
        public static void SetDefaultPicturesList(bool defaultIcon, int index)
        {
            Debugs.Print("Begin:ImageView_SetDefaultPicturesList");
            if (defaultIcon)
            {
                if (index == 0)
                {
                    defaultPictures.Clear();
                }
                defaultPictures.Add("/Images/default.png");
            }
            else
            {
                defaultPictures[index] = "";
            }
            Debugs.Print("End:ImageView_SetDefaultPicturesList");
        }

        /// <summary>
        /// Replaces the shared list by reference, so later changes the caller makes to data are
        /// seen by every page.
        /// </summary>
        public static void SetDefaultPicturesList(List<string> data)
        {
            Debugs.Print("Begin:ImageView_SetDefaultPicturesList");
            defaultPictures = data;
            Debugs.Print("End:ImageView_SetDefaultPicturesList");
        }

        public static void SetPicturesList(List<string> data)
        {
            Debugs.Print("Begin:ImageView_SetPicturesList");
            pictures = data;
            Debugs.Print("End:ImageView_SetPicturesList");
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            Debugs.Print("Begin:ImageView_OnNavigatedTo");
            string Index = null;

            // Without an index parameter IndexVI keeps its value; a non-numeric value makes
            // int.Parse throw.
            if (this.NavigationContext.QueryString.TryGetValue("index", out Index))
            {
                ImageData.IndexVI = int.Parse(Index);
            }
            Debugs.Print("End:ImageView_OnNavigatedTo");
        }


        void ImageView_Loaded(object sender, RoutedEventArgs e)
        {
            Debugs.Print("Begin:ImageView_Loaded");
            
            // With no pictures, the counter, the count and the arrows are not set.
            if(pictures.Count<1)
            {
                return;
            }

            int ix = this.ImageData.IndexVI;
            SetBigPicture(ix);

            // CountVI must be set before SetArrowImage, which reads it to find the ends.
            ImageData.CountVI = pictures.Count;
            CountTextVI.Text = ImageData.CountVI.ToString();
            // The shown index is one-based: index 2 of 5 pictures shows 3 next to 5.
            IndexTextVI.Text = (ix + 1).ToString();

            SetArrowImage(ix);
            Debugs.Print("End:ImageView_Loaded");
        }

        void Redraw(int index)
        {
            Debugs.Print("Begin:ImageView_Redraw");

            // The index is stored before SetBigPicture so that a download finishing later can be
            // compared against it in OpenReadCompleted.
            ImageData.IndexVI = index;
            IndexTextVI.Text = (index + 1).ToString();

            SetBigPicture(index);
            SetArrowImage(index);
            Debugs.Print("End:ImageView_Redraw");
        }

        /// <summary>
        /// Uses the pressed image for an arrow that cannot move further. With a count of 3, index 0
        /// gives a pressed left arrow, index 2 a pressed right arrow, and index 1 neither; with a
        /// count of 0 or 1 both are pressed.
        /// </summary>
        void SetArrowImage(int current)
        {
            Debugs.Print("Begin:SetArrowImage");
            int allItem = ImageData.CountVI;    //箭头是否生效            
            
            if (allItem > 1)
            {
                if(current ==0)
                {
                    ImageData.ArrowLeftVI = "/Images/left_pressed.png";
                    ImageData.ArrowRightVI = "/Images/right.png";
                }
                else if (current == allItem - 1)
                {
                    ImageData.ArrowLeftVI = "/Images/left.png";
                    ImageData.ArrowRightVI = "/Images/right_pressed.png";
                }
                else
                {
                    ImageData.ArrowLeftVI = "/Images/left.png";
                    ImageData.ArrowRightVI = "/Images/right.png";
                }
                
            }
            else
            {
                ImageData.ArrowLeftVI = "/Images/left_pressed.png";
                ImageData.ArrowRightVI = "/Images/right_pressed.png";
            }

            ImageLeftVI.Source = new BitmapImage(new Uri(ImageData.ArrowLeftVI, UriKind.RelativeOrAbsolute));
            ImageRightVI.Source = new BitmapImage(new Uri(ImageData.ArrowRightVI, UriKind.RelativeOrAbsolute));
            Debugs.Print("End:SetArrowImage");
        }

        private void SetBigPicture(int index)
        {
            Debugs.Print("Begin:SetBigPicture");

            // Throws if index is outside pictures or defaultPictures.
            string url = pictures[index];
            
            if (!string.IsNullOrEmpty(defaultPictures[index]))
            {
                // The placeholder stays until OpenReadCompleted replaces it. The index goes along
                // as user state so the completion knows which picture arrived.
                BigImage.Source = new BitmapImage(new Uri("/Images/default.png", UriKind.RelativeOrAbsolute));
                WebClient imageFatcher = new WebClient();
                try
                {
                    imageFatcher.OpenReadAsync(new Uri(url), index);
                    imageFatcher.OpenReadCompleted += OpenReadCompleted;
                }
                catch (Exception ex)
                {
                    string abc = ex.Message;
                }
            }
            else
            {
                BigImage.Source = new BitmapImage(new Uri(url, UriKind.RelativeOrAbsolute));
            }
            Debugs.Print("End:SetBigPicture");
        }

        private void OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            Debugs.Print("Begin:ImageView_OpenReadCompleted");
            try
            {
                if (!e.Result.Equals(null))
                {
                    BitmapImage image = new BitmapImage();
                    image.SetSource(e.Result);
                    // The picture is read in by now, so its stream is closed.
                    e.Result.Close();
                    // The index that SetBigPicture passed to OpenReadAsync.
                    int pictureIndex = (int)e.UserState;
                    SetDefaultPicturesList(false, pictureIndex);
                    // A picture the user has already moved away from is not shown.
                    if (pictureIndex == ImageData.IndexVI)
                    {
                        ImageData.BigImageVI = image;                   
                        BigImage.Source = ImageData.BigImageVI;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are swallowed here, including a failed download whose Result throws,
                // and the placeholder then remains.
                string abc = "imageview" + ex.Message;
            }
            Debugs.Print("End:ImageView_OpenReadCompleted");
        }

        private void ImageWrapPanel_Tap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            Debugs.Print("Begin:ImageWrapPanel_Tap");
            Border border = (Border)sender;

            // Each tile's Tag holds its picture index as text.
            int index = int.Parse(border.Tag.ToString());
            
            Redraw(index);
            
            Debugs.Print("End:ImageWrapPanel_Tap");
        }

        /// <summary>
        /// X, relative to BigImage, where the pointer entered the page; 0 means no drag is pending.
        /// </summary>
        private double tapDownPointX;

        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            Point pp = e.GetPosition(BigImage);
        }

        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            Point pp = e.GetPosition(BigImage);
            tapDownPointX = pp.X;
        }

        protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            Debugs.Print("Begin:ImageView_OnMouseMove");
            Point pp = e.GetPosition(BigImage);
            // Only the first move after entering counts, and only within the image's height and
            // right of its left edge. Entering at X=200 and moving to X=250 goes to the previous
            // picture; moving to X=150 goes to the next. The reset below ignores further moves
            // until the pointer enters again.
            if (pp.Y > 0 && pp.Y < BigImage.Height && pp.X > 0 && tapDownPointX > 0)
            {
                if (pp.X > tapDownPointX)
                {
                    ImageLeftVI_Tap(null, null);
                }
                else
                {
                    ImageRightVI_Tap(null, null);
                }
            }
            tapDownPointX = 0;
            Debugs.Print("End:ImageView_OnMouseMove");
        }

        private void ImageLeftVI_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // At index 0 there is nothing before, so the method returns without redrawing.
            int current = this.ImageData.IndexVI;
            int index = --current;
            if (index < 0)
            {
                index = 0;
                return;
            }
            Redraw(index);

        }

        private void ImageRightVI_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            int current = this.ImageData.IndexVI;
            // total is the last valid index; a tap there does nothing.
            int total = ImageData.CountVI - 1;
            int index = ++current;
            if (index > total)
            {
                index = total;
                return;
            }
            Redraw(index);
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // Only logs; the back navigation is not cancelled.
            Debugs.Print("iamgeview_OnBackKeyPress");
        }
    }
}
