using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace garlaFen
{
    /// <summary>
    /// What the OBJ and WebGL writers add to the model: the textures of the materials whose names start with TexturePrefix.
    /// </summary>
    public class symerixWriteWebGLData
    {
        public string TexturePrefix { get; set; }
        public symerixWriteWebGLTextureMap TextureMapFwgld { get; } = new symerixWriteWebGLTextureMap();
    }

    /// <summary>
    /// Texture image by material name, filled by the caller before the export.
    /// </summary>
    public class symerixWriteWebGLTextureMap : Dictionary<string, Bitmap>
    {
        /// <summary>A copy of the texture (saved as PNG by default), or null.</summary>
        public Bitmap ToBitmap(string materialName)
        {
            return TryGetValue(materialName, out Bitmap bitmap) ? new Bitmap(bitmap) : null;
        }

        public bool ContainsTexture(string materialName)
        {
            return materialName != null && ContainsKey(materialName);
        }

        /// <summary>The texture as base64 PNG, or null.</summary>
        public string ToBase64(string materialName)
        {
            if (!TryGetValue(materialName, out Bitmap bitmap)) return null;
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        public void ClearTextures()
        {
            Clear();
        }
    }
}
