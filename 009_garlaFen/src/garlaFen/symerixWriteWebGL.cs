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
        private symerixWriteWebGLData WriteDataFwwgl { get; set; }

        public symerixWriteWebGL(WriteParamsWithMaterials writeParams, Material defaultMaterial, string fileName, Color? htmlBodyColor = null, string htmlTemplate = null, symerixWriteWebGLData writeData = null)
          : base(writeParams, defaultMaterial, fileName, htmlBodyColor, htmlTemplate)
        {
            WriteDataFwwgl = writeData;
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
            if (WriteDataFwwgl == null) return;
            string errorMesCopyFwwgl = "";
            try
            {
                if (WriteDataFwwgl.TextureMapFwgld != null && entities != null && blocks != null)
                {
                    string htmlFwwgl = File.ReadAllText(FileName);
                    StringCollection mateNamesFwwgl = new StringCollection();
                    List<string> badBlockNamesFwwgl = null;
                    if (!string.IsNullOrEmpty(Log))
                    {
                        badBlockNamesFwwgl = new List<string>();
                        const string badBlockIntroductionFwwgl = "Errors writing the Block ";
                        int bbiiFwwgl = Log.IndexOf(badBlockIntroductionFwwgl);
                        while (-1 != bbiiFwwgl)
                        {
                            bbiiFwwgl += badBlockIntroductionFwwgl.Length;
                            string blockNameFwwgl = "";
                            while (bbiiFwwgl < Log.Length && Log[bbiiFwwgl] != '\r' && Log[bbiiFwwgl] != '\n')
                            {
                                blockNameFwwgl += Log[bbiiFwwgl].ToString();
                                bbiiFwwgl++;
                            }
                            badBlockNamesFwwgl.Add(blockNameFwwgl);
                            bbiiFwwgl = Log.Length > bbiiFwwgl + 1 ? Log.IndexOf(badBlockIntroductionFwwgl, bbiiFwwgl + 1) : -1;
                        }
                    }
                    int entityCountFwwgl = entities.Count;
                    for (int entityIndexFwwgl = 0; entityIndexFwwgl < entityCountFwwgl; ++entityIndexFwwgl)
                    {
                        BlockReference blockReferenceFwwgl = entities[entityIndexFwwgl] as BlockReference;
                        if (blockReferenceFwwgl != null)
                        {
                            if (badBlockNamesFwwgl != null && badBlockNamesFwwgl.Contains(blockReferenceFwwgl.BlockName))
                            {
                                // Remove bad block name from message about bad block names.
                                badBlockNamesFwwgl.Remove(blockReferenceFwwgl.BlockName);
                            }
                            else
                            {
                                IList<Entity> blockEntitiesFwwgl = blockReferenceFwwgl.GetEntities(blocks);
                                if (blockEntitiesFwwgl != null)
                                {
                                    int blockEntityCountFwwgl = blockEntitiesFwwgl.Count;
                                    for (int blockEntityIndexFwwgl = 0; blockEntityIndexFwwgl < blockEntityCountFwwgl; ++blockEntityIndexFwwgl)
                                    {
                                        mateNamesFwwgl.Add(blockEntitiesFwwgl[blockEntityIndexFwwgl].MaterialName);
                                    }
                                }
                            }
                        }
                    }
                    if (mateNamesFwwgl.Count > 0)
                    {
                        int leftIndexFwwgl = 0;
                        const string loadFirstTextureFwwgl = "textureImage = null;";
                        int foundIndexFwwgl = htmlFwwgl != null ? htmlFwwgl.IndexOf("<!-- Eyeshot geometry starts here -->") : -1;
                        if (-1 < foundIndexFwwgl)
                        {
                            SortedDictionary<string, string> textureImagesFwwgl = new SortedDictionary<string, string>(new symerixStringComparer());
                            StringBuilder sbFwwgl = new StringBuilder();
                            SortedDictionary<string, string> matColNamesFwwgl = new SortedDictionary<string, string>();
                            int colorCountFwwgl = 0;
                            foundIndexFwwgl = htmlFwwgl.IndexOf(loadFirstTextureFwwgl, foundIndexFwwgl + 1);
                            int matNamesIndexFwwgl = 0;
                            while (-1 < foundIndexFwwgl)
                            {
                                if (mateNamesFwwgl.Count <= matNamesIndexFwwgl) break;
                                string matNameFwwgl = mateNamesFwwgl[matNamesIndexFwwgl];
                                if (WriteDataFwwgl.TextureMapFwgld.ContainsFwgltm(matNameFwwgl))
                                {
                                    sbFwwgl.Append(htmlFwwgl.Substring(leftIndexFwwgl, foundIndexFwwgl - leftIndexFwwgl));
                                    leftIndexFwwgl = foundIndexFwwgl + loadFirstTextureFwwgl.Length;
                                    string tcNameFwwgl;
                                    if (!matColNamesFwwgl.ContainsKey(matNameFwwgl))
                                    {
                                        string base64EncodedPngFwwgl = WriteDataFwwgl.TextureMapFwgld.ToBase64Fwgltm(matNameFwwgl);
                                        if (base64EncodedPngFwwgl != null)
                                        {
                                            if (!textureImagesFwwgl.TryGetValue(base64EncodedPngFwwgl, out tcNameFwwgl))
                                            {
                                                tcNameFwwgl = string.Format("symerixLoadedTextureImage{0}", colorCountFwwgl++);
                                                sbFwwgl.Append(tcNameFwwgl);
                                                sbFwwgl.Append(" = loadImage(\"data:image/png;base64,");
                                                sbFwwgl.Append(base64EncodedPngFwwgl);
                                                sbFwwgl.Append("\");\n");
                                                textureImagesFwwgl.Add(base64EncodedPngFwwgl, tcNameFwwgl);
                                            }
                                            matColNamesFwwgl.Add(matNameFwwgl, tcNameFwwgl);
                                        }
                                    }
                                    if (matColNamesFwwgl.TryGetValue(matNameFwwgl, out tcNameFwwgl))
                                    {
                                        sbFwwgl.Append("textureImage = ");
                                        sbFwwgl.Append(tcNameFwwgl);
                                        sbFwwgl.Append(";");
                                    }
                                }
                                foundIndexFwwgl = htmlFwwgl.IndexOf(loadFirstTextureFwwgl, foundIndexFwwgl + loadFirstTextureFwwgl.Length);
                                matNamesIndexFwwgl++;
                            }
                            if (0 != leftIndexFwwgl)
                            {
                                if (leftIndexFwwgl < htmlFwwgl.Length)
                                {
                                    sbFwwgl.Append(htmlFwwgl.Substring(leftIndexFwwgl, htmlFwwgl.Length - leftIndexFwwgl));
                                }
                                string strFwwgl = sbFwwgl
                                    .Replace("material = new THREE.MeshPhongMaterial({ map: loadImage(textureImage)",
                                             "material = new THREE.MeshPhongMaterial({ map: textureImage")
                                    .ToString();
                                File.WriteAllText(FileName, strFwwgl);
                            }
                        }
                    }
                }
            }
            catch (ArgumentException eFwwgl)
            {
                errorMesCopyFwwgl += eFwwgl.ToString();
            }
            catch (PathTooLongException eFwwgl)
            {
                errorMesCopyFwwgl += eFwwgl.ToString();
            }
            catch (DirectoryNotFoundException eFwwgl)
            {
                errorMesCopyFwwgl += eFwwgl.ToString();
            }
            catch (IOException eFwwgl)
            {
                errorMesCopyFwwgl += eFwwgl.ToString();
            }
            catch (UnauthorizedAccessException eFwwgl)
            {
                errorMesCopyFwwgl += eFwwgl.ToString();
            }
            catch (NotSupportedException eFwwgl)
            {
                errorMesCopyFwwgl += eFwwgl.ToString();
            }
            catch (SecurityException eFwwgl)
            {
                errorMesCopyFwwgl += eFwwgl.ToString();
            }
            if (errorMesCopyFwwgl.Length > 0) System.Windows.Forms.MessageBox.Show(errorMesCopyFwwgl);
            if (WriteDataFwwgl != null && WriteDataFwwgl.TextureMapFwgld != null) WriteDataFwwgl.TextureMapFwgld.ClearFwgltm();
        }
    }
}
#endif //!NO_WEBGL
