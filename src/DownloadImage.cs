using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class is used to load image from a downloaded file to a UI image
/// </summary>
public class DownloadImage
{
    /// <summary>
    /// This dictionary stores all images that has been downloaded, and is used to store any image being downloaded repeatedly
    /// </summary>
    public static Dictionary<string,Texture2D> downloadedImages = new Dictionary<string, Texture2D>();

    /// <summary>
    /// Downloads an image from specified url and sets that image to specified material.
    /// </summary>
    public class ToMaterial
    {
        public Texture2D tex;
        public Material _mat;

        public ToMaterial(string url,Material mat)
        {
            _mat = mat;

            // A cached texture is applied at once, with no download.
            if(downloadedImages.ContainsKey(url)==true)
            {
                tex = downloadedImages[url];
                this.Load();
            }
            else
            {
                CommonMono.instance.StartCoroutine(this.Loading(url));
            }
        }
        
        IEnumerator Loading(string url)
        {
            WWW req = new WWW(url);

            yield return req;
            
            // On error nothing is applied and the material keeps its current texture.
            if (string.IsNullOrEmpty(req.error))
            {
                if (tex == null)
                    tex = new Texture2D(1, 1);
                // LoadImageIntoTexture resizes the 1x1 texture to the downloaded image's size.
                req.LoadImageIntoTexture(tex);
                downloadedImages[url] = tex;
                Load();
            }
        }

        void Load()
        {
            _mat.mainTexture = tex;
        }
    }

    /// <summary>
    /// Downloads an image from specified url and sets that image to specified UI image.
    /// </summary>
    public class ToUIImage
    {
        /// <summary>
        /// Each instance makes its own texture; no cache is used here.
        /// </summary>
        public Texture2D tex = new Texture2D(1, 1);
        Coroutine cr;
        Image uiImg;

        public ToUIImage(string _url, Image _uiImg)
        {
            uiImg = _uiImg;
            cr = CommonMono.instance.StartCoroutine(Loading(_url));
        }

        IEnumerator Loading(string url)
        {
            WWW req = new WWW(url);

            yield return req;

            if (string.IsNullOrEmpty(req.error))
            {
                req.LoadImageIntoTexture(tex);
                Load();
            }
        }

        void Load()
        {
            // The sprite covers the whole texture with a centred pivot.
            uiImg.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));

            // The image is enabled only once a sprite exists, so it can be hidden until then.
            if (uiImg.enabled == false)
            {
                uiImg.enabled = true;
            }
        }

        public void Stop()
        {
            CommonMono.instance.StopCoroutine(cr);
        }
    }
}
