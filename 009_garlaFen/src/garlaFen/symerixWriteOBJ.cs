/*
 * After the base OBJ export finishes, reads back the .mtl file written beside the OBJ and gives
 * each material block that names a texture a map_Kd line. The texture name runs from
 * WriteData.TexturePrefix to the end of its line. Each new name's bitmap is saved as a PNG into a
 * folder named after the OBJ file. The .mtl is rewritten only when at least one texture name was
 * handled. Without WriteData, the base output is left as is.
 */
using devDept.Eyeshot.Translators;
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Drawing;

namespace garlaFen
{
    public class symerixWriteOBJ : WriteOBJ
    {
        private symerixWriteWebGLData WriteData { get; set; }

        public symerixWriteOBJ(WriteParamsWithMaterials writeParams, string fileName, symerixWriteWebGLData writeData = null)
          : base(writeParams, fileName)
        {
            WriteData = writeData;
        }

        public override void WorkCompleted(object environment)
        {
            base.WorkCompleted(environment);
            if (WriteData == null) return;
            try
            {
                string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(FileName);
                string directory = Path.GetDirectoryName(FileName);
                // For FileName C:\out\part.obj, textures go to C:\out\part, the .mtl is
                // C:\out\part.mtl, and inserted lines read map_Kd part/<texName>.png.
                string directoryForTextureFile = Path.Combine(directory, fileNameWithoutExtension);
                string mtlFileName = Path.ChangeExtension(FileName, ".mtl");
                const string convertedTextureSuffix = ".png";
                string outFilePath;
                string mtlContent = File.ReadAllText(mtlFileName);
                int leftIndex = 0;
                int index = mtlContent != null ? mtlContent.IndexOf(WriteData.TexturePrefix) : -1;
                int right;
                if (-1 < index)
                {
                    SortedSet<string> texturesWritten = new SortedSet<string>();
                    StringBuilder sbMtlContent = new StringBuilder();
                    string texName = "";
                    while (-1 < index)
                    {
                        texName = WriteData.TexturePrefix;
                        index += WriteData.TexturePrefix.Length;
                        // The prefix stays part of texName, and reading stops at the first CR or
                        // LF after it.
                        char c = mtlContent[index];
                        while (c != '\r' && c != '\n')
                        {
                            texName += c.ToString();
                            c = mtlContent[++index];
                        }
                        // A material block ends at the first blank line after the name; without
                        // one the loop stops, and the rest is kept only if a texture was already
                        // handled.
                        right = mtlContent.IndexOf("\r\n\r\n", index);
                        if (-1 >= right)
                        {
                            break;
                        }
                        // Copies text since the previous block up to the separator; the appended
                        // "\n\n" stands in for the four characters skipped via leftIndex.
                        sbMtlContent.Append(mtlContent.Substring(leftIndex, right - leftIndex));
                        sbMtlContent.Append("\n");
                        sbMtlContent.Append("map_Kd ");
                        sbMtlContent.Append(fileNameWithoutExtension);
                        sbMtlContent.Append("/");
                        sbMtlContent.Append(texName);
                        sbMtlContent.Append(convertedTextureSuffix);
                        sbMtlContent.Append("\n\n");
                        leftIndex = right + 4;
                        // Shared textures are saved once; a name is recorded even when no bitmap
                        // comes back, so it isn't retried.
                        if (!texturesWritten.Contains(texName))
                        {
                            Bitmap textureBitmap = WriteData.TextureMapFwgld.ToBitmap(texName);
                            if (textureBitmap != null)
                            {
                                outFilePath = Directory.CreateDirectory(directoryForTextureFile).FullName + Path.DirectorySeparatorChar;
                                outFilePath += texName;
                                outFilePath += convertedTextureSuffix;
                                textureBitmap.Save(outFilePath);
                                textureBitmap.Dispose();
                            }
                            texturesWritten.Add(texName);
                        }
                        // Searching from the end of the name line keeps the same occurrence from
                        // matching again.
                        index = mtlContent.IndexOf(WriteData.TexturePrefix, index);
                    }
                    if (texturesWritten.Count > 0)
                    {
                        sbMtlContent.Append(mtlContent.Substring(leftIndex));
                        File.WriteAllText(mtlFileName, sbMtlContent.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                // Failures, such as a missing .mtl, are shown in a message box and not rethrown.
                System.Windows.Forms.MessageBox.Show(e.Message);
            }
        }
    }
}
