/*
 * Holds the seal images that SignFiles.GetImages reads from a certificate key: a Key owns a list
 * of SealImage objects, each wrapping one Base64 image string.
 */
using System.Collections.Generic;

namespace Braridor.Doc.SignSeal
{
    /// <summary>
    /// 证书锁中的印章。
    /// </summary>
    public class Key
    {
        public Key()
        {
            // Created here, so Images is never null for callers.
            Images = new List<SealImage>();
        }

        public List<SealImage> Images { get; private set; }
    }

    public class SealImage
    {
        public SealImage(string image)
        {
            Image = image;
        }

        /// <summary>
        /// 印章图片（Base64）。
        /// </summary>
        public string Image { get; private set; }
    }
}
