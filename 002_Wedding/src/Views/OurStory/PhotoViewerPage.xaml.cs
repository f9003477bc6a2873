/*
 * Left and right swipe handlers step the photo carousel's Position forward or back by one,
 * stopping at the first and last photo.
 */
using CarouselView.FormsPlugin.Abstractions;
using System;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Wedding.Services;
using Wedding.ViewModels;

namespace Wedding.Views.OurStory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhotoViewerPage : ViewPage
	{
		public PhotoViewerPage ()
		{
			InitializeComponent();
		}

        void PinchToZoomContainer_SwipedLeft(System.Object sender, System.EventArgs e)
        {
            // Advances only when ItemsSource is an ICollection with a later item: with 5 photos,
            // position 4 stays put. A source that is not an ICollection never advances.
            if (photosView.ItemsSource is ICollection photos && photosView.Position < (photos.Count - 1))
            {
                photosView.Position++;
            }
        }

        void PinchToZoomContainer_SwipedRight(System.Object sender, System.EventArgs e)
        {
            // Going back needs no count, only the lower bound 0.
            if (photosView.Position > 0)
            {
                photosView.Position--;
            }
        }
    }
}
