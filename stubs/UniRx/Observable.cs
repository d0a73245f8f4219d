// Stand-in for UniRx (Observable.FromCoroutine/Interval, Subscribe): coroutines and timers on the engine's simulated time.
using System;
using System.Collections;
using UnityEngine;

namespace UniRx
{
    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    public static class Observable
    {
        // Runs the coroutine on a hidden dispatcher object once subscribed; emits Unit when it ends.
        // Disposing the subscription stops it at its next yield.
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine)
        {
            return new Source<Unit>(sub =>
            {
                MainThreadDispatcher.Instance.StartCoroutine(Run(coroutine, sub));
            });
        }

        // Emits 0, 1, 2 ... once every period of simulated time, the first after one period.
        public static IObservable<long> Interval(TimeSpan period)
        {
            return new Source<long>(sub =>
            {
                var seconds = (float)period.TotalSeconds;
                long count = 0;
                Action tick = null;
                tick = () =>
                {
                    if (sub.disposed)
                    {
                        return;
                    }
                    Engine.Post(tick, seconds);
                    sub.OnNext(count++);
                };
                Engine.Post(tick, seconds);
            });
        }

        private static IEnumerator Run(Func<IEnumerator> coroutine, Subscription<Unit> sub)
        {
            var e = coroutine();
            // An exception thrown by the coroutine escapes into Unity's coroutine runner here and
            // the subscriber never hears of it, whereas UniRx catches it and passes it to the
            // observer's OnError.
            while (!sub.disposed && e.MoveNext())
            {
                yield return e.Current;
            }
            if (!sub.disposed)
            {
                sub.OnNext(Unit.Default);
                sub.OnCompleted();
            }
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source)
        {
            return source.Subscribe(new Observer<T>(null));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new Observer<T>(onNext));
        }
    }

    internal sealed class Observer<T> : IObserver<T>
    {
        private readonly Action<T> onNext;

        public Observer(Action<T> onNext)
        {
            this.onNext = onNext;
        }

        public void OnNext(T value)
        {
            if (onNext != null)
            {
                onNext(value);
            }
        }

        public void OnError(Exception error)
        {
            throw error;
        }

        public void OnCompleted()
        {
        }
    }

    internal sealed class Subscription<T> : IDisposable
    {
        private readonly IObserver<T> observer;
        public bool disposed;

        public Subscription(IObserver<T> observer)
        {
            this.observer = observer;
        }

        public void OnNext(T value)
        {
            if (!disposed)
            {
                observer.OnNext(value);
            }
        }

        public void OnCompleted()
        {
            if (!disposed)
            {
                disposed = true;
                observer.OnCompleted();
            }
        }

        public void Dispose()
        {
            disposed = true;
        }
    }

    internal sealed class Source<T> : IObservable<T>
    {
        private readonly Action<Subscription<T>> start;

        public Source(Action<Subscription<T>> start)
        {
            this.start = start;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            var sub = new Subscription<T>(observer);
            start(sub);
            return sub;
        }
    }

    // The hidden object whose coroutines FromCoroutine runs; kept across scene loads.
    internal sealed class MainThreadDispatcher : MonoBehaviour
    {
        private static MainThreadDispatcher instance;

        public static MainThreadDispatcher Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("MainThreadDispatcher");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<MainThreadDispatcher>();
                }
                return instance;
            }
        }
    }
}
