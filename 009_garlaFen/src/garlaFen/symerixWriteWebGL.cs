#if !NO_WEBGL
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Eyeshot.Translators;
using devDept.Graphics;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Security;
using System.Text;

namespace garlaFen
{
    public class symerixWriteWebGL : WriteWebGL
    {
        private symerixWriteWebGLData WriteData { get; set; }

        public symerixWriteWebGL(WriteParamsWithMaterials writeParams, Material defaultMaterial, string fileName, Color? htmlBodyColor = null, string htmlTemplate = null, symerixWriteWebGLData writeData = null)
          : base(writeParams, defaultMaterial, fileName, htmlBodyColor, htmlTemplate)
        {
            WriteData = writeData;
        }

        // This method gets called when Work gets cancelled
        public override void WorkCancelled(object environment)
        {
            base.WorkCancelled(environment);
        }

        // This method gets called if an error occurs while executing Work
        public override void WorkFailed(object environment)
        {
            base.WorkFailed(environment);
        }

        // This method gets called if no error occurred while executing Work
        public override void WorkCompleted(object environment)
        {
            base.WorkCompleted(environment);
            if (WriteData == null) return;
            string errorMessage = "";
            try
            {
                if (WriteData.TextureMapFwgld != null && entities != null && blocks != null)
                {
                    string html = File.ReadAllText(FileName);
                    StringCollection materialNames = new StringCollection();
                    List<string> badBlockNames = null;
                    if (!string.IsNullOrEmpty(Log))
                    {
                        badBlockNames = new List<string>();
                        const string badBlockIntroduction = "Errors writing the Block ";
                        int logIndex = Log.IndexOf(badBlockIntroduction);
                        while (-1 != logIndex)
                        {
                            logIndex += badBlockIntroduction.Length;
                            string blockName = "";
                            while (logIndex < Log.Length && Log[logIndex] != '\r' && Log[logIndex] != '\n')
                            {
                                blockName += Log[logIndex].ToString();
                                logIndex++;
                            }
                            badBlockNames.Add(blockName);
                            logIndex = Log.Length > logIndex + 1 ? Log.IndexOf(badBlockIntroduction, logIndex + 1) : -1;
                        }
                    }
                    int entityCount = entities.Count;
                    for (int entityIndex = 0; entityIndex < entityCount; ++entityIndex)
                    {
                        BlockReference blockReference = entities[entityIndex] as BlockReference;
                        if (blockReference != null)
                        {
                            if (badBlockNames != null && badBlockNames.Contains(blockReference.BlockName))
                            {
                                // Remove bad block name from message about bad block names.
                                badBlockNames.Remove(blockReference.BlockName);
                            }
                            else
                            {
                                IList<Entity> blockEntities = blockReference.GetEntities(blocks);
                                if (blockEntities != null)
                                {
                                    int blockEntityCount = blockEntities.Count;
                                    for (int blockEntityIndex = 0; blockEntityIndex < blockEntityCount; ++blockEntityIndex)
                                    {
                                        materialNames.Add(blockEntities[blockEntityIndex].MaterialName);
                                    }
                                }
                            }
                        }
                    }
                    if (materialNames.Count > 0)
                    {
                        int leftIndex = 0;
                        const string loadFirstTexture = "textureImage = null;";
                        int foundIndex = html != null ? html.IndexOf("<!-- Eyeshot geometry starts here -->") : -1;
                        if (-1 < foundIndex)
                        {
                            SortedDictionary<string, string> textureImages = new SortedDictionary<string, string>(new symerixStringComparer());
                            StringBuilder sb = new StringBuilder();
                            SortedDictionary<string, string> matColNames = new SortedDictionary<string, string>();
                            int colorCount = 0;
                            foundIndex = html.IndexOf(loadFirstTexture, foundIndex + 1);
                            int matNamesIndex = 0;
                            while (-1 < foundIndex)
                            {
                                if (materialNames.Count <= matNamesIndex) break;
                                string matName = materialNames[matNamesIndex];
                                if (WriteData.TextureMapFwgld.ContainsTexture(matName))
                                {
                                    sb.Append(html.Substring(leftIndex, foundIndex - leftIndex));
                                    leftIndex = foundIndex + loadFirstTexture.Length;
                                    string tcName;
                                    if (!matColNames.ContainsKey(matName))
                                    {
                                        string base64EncodedPng = WriteData.TextureMapFwgld.ToBase64(matName);
                                        if (base64EncodedPng != null)
                                        {
                                            if (!textureImages.TryGetValue(base64EncodedPng, out tcName))
                                            {
                                                tcName = string.Format("symerixLoadedTextureImage{0}", colorCount++);
                                                sb.Append(tcName);
                                                sb.Append(" = loadImage(\"data:image/png;base64,");
                                                sb.Append(base64EncodedPng);
                                                sb.Append("\");\n");
                                                textureImages.Add(base64EncodedPng, tcName);
                                            }
                                            matColNames.Add(matName, tcName);
                                        }
                                    }
                                    if (matColNames.TryGetValue(matName, out tcName))
                                    {
                                        sb.Append("textureImage = ");
                                        sb.Append(tcName);
                                        sb.Append(";");
                                    }
                                }
                                foundIndex = html.IndexOf(loadFirstTexture, foundIndex + loadFirstTexture.Length);
                                matNamesIndex++;
                            }
                            if (0 != leftIndex)
                            {
                                if (leftIndex < html.Length)
                                {
                                    sb.Append(html.Substring(leftIndex, html.Length - leftIndex));
                                }
                                string str = sb
                                    .Replace("material = new THREE.MeshPhongMaterial({ map: loadImage(textureImage)",
                                             "material = new THREE.MeshPhongMaterial({ map: textureImage")
                                    .ToString();
                                File.WriteAllText(FileName, str);
                            }
                        }
                    }
                }
            }
            catch (ArgumentException e)
            {
                errorMessage += e.ToString();
            }
            catch (PathTooLongException e)
            {
                errorMessage += e.ToString();
            }
            catch (DirectoryNotFoundException e)
            {
                errorMessage += e.ToString();
            }
            catch (IOException e)
            {
                errorMessage += e.ToString();
            }
            catch (UnauthorizedAccessException e)
            {
                errorMessage += e.ToString();
            }
            catch (NotSupportedException e)
            {
                errorMessage += e.ToString();
            }
            catch (SecurityException e)
            {
                errorMessage += e.ToString();
            }
            if (errorMessage.Length > 0) System.Windows.Forms.MessageBox.Show(errorMessage);
            if (WriteData != null && WriteData.TextureMapFwgld != null) WriteData.TextureMapFwgld.ClearTextures();
        }
    }
}
#endif //!NO_WEBGL
