/*
 * Downloads a texture from a path or URL with Unity's WWW inside a UniRx coroutine, exposes its
 * progress, and raises Loaded with the texture or Error with a message. StartLoading disposes any
 * earlier download through Reset before it starts a new one. StopLoading does the same and raises
 * Error only while a download is running.
 */
using System;
using System.Collections;
using UnityEngine;
using UniRx;

namespace FurFight.Framework.Controllers
{
    public sealed class TextureLoader : ITextureLoader
    {
        /// <summary>
        /// Both events start with an empty handler, so Invoke never meets a null delegate when
        /// nothing is subscribed.
        /// </summary>
        public event Action<Texture2D> Loaded = (a) => { };

        public event Action<string> Error = (a) => { };

        bool ITextureLoader.IsLoading
        {
            get
            {
                return _isLoading;
            }
        }

        string ITextureLoader.Path
        {
            get
            {
                return _path;
            }
        }

        float ITextureLoader.ProgressPercents
        {
            get
            {
                return _progressPercents;
            }
        }

        private string _path = string.Empty;

        private float _progressPercents;
        private bool _isLoading;

        private IDisposable _worker;

        void ITextureLoader.StartLoading(string texturePath)
        {
            Load(texturePath);
        }

        void ITextureLoader.StopLoading()
        {
            Break();
        }

        private void Load(string path)
        {
            _path = path;
            // Reset runs before the new subscription so an earlier download is disposed and
            // progress restarts at zero; _path is set first because Reset leaves it alone.
            Reset();
            _worker = Observable.FromCoroutine(LoadCoroutine).Subscribe();
        }

        private void Break()
        {
            if (_isLoading)
            {
                Error.Invoke("Loading was stoped");
            }

            Reset();
        }

        private void Reset()
        {
            _progressPercents = 0;
            _isLoading = false;

            if (_worker != null)
            {
                _worker.Dispose();
                _worker = null;
            }
        }

        private IEnumerator LoadCoroutine()
        {
            _isLoading = true;
            // The path is normalized through Uri here, so the Path property returns the normalized
            // form once the coroutine has run.
            _path = new Uri(_path).ToString();

            using (WWW www = new WWW(_path))
            {
                while (!www.isDone)
                {
                    // WWW progress runs from 0 to 1, so 0.42 reads as 42 percent.
                    _progressPercents = www.progress * 100;
                    yield return null;
                }

                yield return www;

                if (string.IsNullOrEmpty(www.error) && www.texture != null)
                {
                    Loaded.Invoke(www.texture);
                }
                else
                {
                    Error.Invoke(www.error);
                }
            }

            _isLoading = false;
        }
    }
}
