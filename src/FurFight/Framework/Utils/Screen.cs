/*
 * Renders a camera into a temporary render texture and copies a rectangle of it into a new RGB24
 * texture. The overloads with a path also write that texture as a PNG into a folder, creating the
 * folder if needed.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

namespace FurFight.Framework.Utils {
    public sealed class Screen {
        public static Texture2D TakeScreenShot(Camera camera, int startX, int startY, int width, int height, int depth) {
            var rt = new RenderTexture(width, height, depth);
            // Order matters: the camera renders into rt, rt is made active because ReadPixels
            // reads from the active render target, and both are reset to null before rt is
            // destroyed.
            camera.targetTexture = rt;
            var screenShot = new Texture2D(width, height, TextureFormat.RGB24, false);
            camera.Render();
            RenderTexture.active = rt;
            // The rectangle is read from rt, so startX + width and startY + height should fit
            // inside it. The returned texture is not destroyed here.
            screenShot.ReadPixels(new Rect(startX, startY, width, height), 0, 0);
            camera.targetTexture = null;
            RenderTexture.active = null;
            UnityEngine.Object.Destroy(rt);
            return screenShot;
        }

        public static Texture2D TakeScreenShot(Camera camera,int width, int height,int depth, string savePath) {
            return TakeScreenShot(camera,0,0,width,height,depth,savePath);
        }

        public static Texture2D TakeScreenShot(Camera camera, int startX, int startY, int width, int height, int depth, string savePath) {
            var screenShot = TakeScreenShot(camera, startX, startY, width, height, depth);
            try {
                // Encode texture into PNG
                byte[] bytes = screenShot.EncodeToPNG();
                if (!Directory.Exists(savePath)) {
                    Directory.CreateDirectory(savePath);
                }
                // The file name is ScreenShot followed by only the digits of the current UTC time
                // in the current culture's date format.
                File.WriteAllBytes(savePath + string.Format("/ScreenShot{0}.png", new Regex("[^\\d]").Replace(DateTime.UtcNow.ToString(CultureInfo.CurrentCulture.DateTimeFormat), string.Empty)), bytes);
                Debug.Log(string.Format("Took screenshot to: {0}", savePath));

            } catch (Exception e) {
                // Encoding or file errors are only logged, and the texture is still returned.
                Debug.LogError(e.Message);
            }
            return screenShot;
        }

    }
}
