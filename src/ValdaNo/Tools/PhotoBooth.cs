/*
 * Renders one PNG portrait per avatar prefab at each listed resolution. A GUI button starts Run,
 * which creates the output folder under the data path and then awaits GeneratePortraits for one
 * resolution at a time. For each prefab, an instance is spawned under the spawn point and the
 * camera is raised to the anchor's height plus an offset. One frame is then rendered offscreen,
 * read back and saved. The camera stays disabled during the run so it draws only on its explicit
 * Render calls.
 */
using System.Collections.Generic;
using UnityEngine;
using FuseBox;
using System.IO;
using System;

namespace ValdaNo.Tools
{
    public class PhotoBooth : MonoBehaviour
    {
        public Camera photoCamera;
        public Transform spawnPoint;
        public string anchor = "bip Head";
        public float anchorOffset;

        public List<Vector2Int> resolutions;
        public List<GameObject> avatars;

        public void OnGUI()
        {
            if (GUI.Button(new Rect(10, 10, 100, 30), "Run"))
            {
                Run().Forget();
            }
        }

        private async Awaitable Run()
        {
            Directory.CreateDirectory(Application.dataPath + "/Portraits-Gen");
            // Each resolution finishes before the next starts, so only one render texture exists
            // at a time.
            foreach (var resolution in resolutions)
            {
                await GeneratePortraits(resolution);
            }
        }

        private async Awaitable GeneratePortraits(Vector2Int resolution)
        {
            photoCamera.enabled = false;

            var renderTexture = new RenderTexture(resolution.x, resolution.y, 16, RenderTextureFormat.ARGB32);
            renderTexture.Create();

            await Awaitable.EndOfFrameAsync();

            photoCamera.targetTexture = renderTexture;

            foreach (var avatar in avatars)
            {
                spawnPoint.DestroyChildren();
                var instance = Instantiate(avatar, spawnPoint);
                // The waits let the new instance run several frames before its anchor is looked
                // up.
                await Awaitable.EndOfFrameAsync();
                await Awaitable.EndOfFrameAsync();
                await Awaitable.EndOfFrameAsync();

                var anchorTransform = RecursiveFindChild(instance.transform, anchor);
                // Prefabs without the anchor are skipped, so no file is written for them.
                if (anchorTransform == null)
                    continue;
                // Only the height changes. For example, an anchor at y 1.6 with an offset of 0.1
                // puts the camera at y 1.7 and keeps its x and z.
                var cameraPosition = photoCamera.transform.position;
                photoCamera.transform.position = new Vector3(cameraPosition.x,
                                                anchorTransform.position.y +
                                                anchorOffset,
                                                cameraPosition.z);

                await Awaitable.NextFrameAsync();

                // The active texture is swapped so ReadPixels reads this render, then restored.
                var activeRenderTexture = RenderTexture.active;
                RenderTexture.active = renderTexture;

                photoCamera.Render();

                Texture2D portrait = new Texture2D(renderTexture.width, renderTexture.height, TextureFormat.RGB24, false);
                portrait.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
                portrait.Apply();

                RenderTexture.active = activeRenderTexture;
                var pngBytes = portrait.EncodeToPNG();
                // A prefab named Knight at 512x512 is saved as Knight-512x512.png, and a repeated
                // name overwrites the earlier file.
                await File.WriteAllBytesAsync(Application.dataPath + "/Portraits-Gen/" + avatar.name + "-" +
                                   renderTexture.width + "x" +
                                   renderTexture.height + ".png", pngBytes);
                Destroy(portrait);

                photoCamera.Render();
            }

            await Awaitable.EndOfFrameAsync();

            photoCamera.targetTexture = null;
            renderTexture.Release();
            Destroy(renderTexture);

            photoCamera.enabled = true;

            await Awaitable.EndOfFrameAsync();
        }

        /// <summary>
        /// Searches depth-first in child order and returns the first match, never the parent
        /// itself, or null when nothing matches.
        /// </summary>
        private Transform RecursiveFindChild(Transform parent, string childName)
        {
            foreach (Transform child in parent)
            {
                if (child.name == childName)
                {
                    return child;
                }

                Transform found = RecursiveFindChild(child, childName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
