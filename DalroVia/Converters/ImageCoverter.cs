/*
 * A one-way XAML binding converter. Convert makes an ImageSource from the bound string, and
 * ConvertBack throws NotSupportedException, so the converter only suits OneWay bindings.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DalroVia.Converters
{
    /// <summary>
    /// An image address becomes an image source; no address, no image.
    /// </summary>
    public class ImageCoverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a string becomes null through as, so it also gives no image.
            var url = value as string;
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }
            // new Uri requires an absolute address. A relative or malformed string throws
            // UriFormatException here.
            return ImageSource.FromUri(new Uri(url));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
