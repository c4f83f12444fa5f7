// Stand-in for the RSG promise library, written from the calls that the xLua wraps of RSG.Promise and RSG.Promise<T> make.
using System;
using System.Collections.Generic;
using System.Linq;

namespace RSG
{
    public enum PromiseState
    {
        Pending,
        Rejected,
        Resolved
    }

    public interface IPromiseInfo
    {
        int Id { get; }
        string Name { get; }
    }

    public interface IPromise
    {
    }

    public interface IPromise<T>
    {
    }

    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }

    // The state and handlers that Promise and Promise<T> share.
    sealed class Settler
    {
        static int lastId;
        internal static readonly List<IPromiseInfo> Tracked = new List<IPromiseInfo>();

        readonly IPromiseInfo owner;
        internal readonly int Id = ++lastId;
        internal string Name;
        internal PromiseState State;
        internal object Value;
        internal Exception Error;
        List<Action> onSettled = new List<Action>();
        List<Action<float>> onProgress = new List<Action<float>>();

        internal Settler(IPromiseInfo owner)
        {
            this.owner = owner;
            if (Promise.EnablePromiseTracking)
                Tracked.Add(owner);
        }

        void CheckPending()
        {
            if (State != PromiseState.Pending)
                throw new InvalidOperationException("Promise " + Id + " is already " + State.ToString().ToLower());
        }

        internal void Settle(PromiseState state, object value, Exception error)
        {
            CheckPending();
            State = state;
            Value = value;
            Error = error;
            Tracked.Remove(owner);
            var handlers = onSettled;
            onSettled = null;
            onProgress = null;
            handlers.ForEach(h => h());
        }

        internal void Settle(Settler like) => Settle(like.State, like.Value, like.Error);

        internal void Report(float progress)
        {
            CheckPending();
            foreach (var h in onProgress.ToArray())
                h(progress);
        }

        internal void Await(Action handler)
        {
            if (State == PromiseState.Pending)
                onSettled.Add(handler);
            else
                handler();
        }

        internal void OnProgress(Action<float> handler)
        {
            if (State == PromiseState.Pending)
                onProgress.Add(handler);
        }

        // Runs react once this promise settles and passes progress on to next; an exception thrown by
        // react rejects next.
        internal void Chain(Settler next, Action react)
        {
            OnProgress(next.Report);
            Await(() =>
            {
                try { react(); }
                catch (Exception e) { next.Settle(PromiseState.Rejected, null, e); }
            });
        }

        internal void Pass(Settler next, Action first) => Chain(next, () => { first(); next.Settle(this); });

        // A callback that returns no promise (a Lua function returning nothing arrives as a
        // Func<IPromise> giving null, since the wraps try that overload first) counts as resolved.
        internal void Follow(Settler inner)
        {
            if (inner == null)
                Settle(PromiseState.Resolved, null, null);
            else
                inner.Await(() => Settle(inner));
        }

        /// <summary>
        /// Item progress is not passed on, so the result never reports progress, unlike RSG's All,
        /// which reports the average of its items' progress.
        /// </summary>
        internal static void All(IEnumerable<Settler> items, Settler result, Action<object[]> resolve)
        {
            var list = items.ToList();
            var values = new object[list.Count];
            int left = list.Count;
            if (left == 0)
                resolve(values);
            for (int i = 0; i < list.Count; i++)
            {
                int k = i;
                var item = list[i];
                item.Await(() =>
                {
                    if (result.State != PromiseState.Pending)
                        return;
                    if (item.State == PromiseState.Rejected)
                        result.Settle(item);
                    else
                    {
                        values[k] = item.Value;
                        if (--left == 0)
                            resolve(values);
                    }
                });
            }
        }

        /// <summary>
        /// An empty list leaves the result pending for good, and item progress is not passed on,
        /// unlike RSG's Race, which throws InvalidOperationException when given no promises and
        /// reports the highest item progress.
        /// </summary>
        internal static void Race(IEnumerable<Settler> items, Settler result)
        {
            foreach (var item in items)
                item.Await(() =>
                {
                    if (result.State == PromiseState.Pending)
                        result.Settle(item);
                });
        }
    }

    public class Promise : IPromise, IPromiseInfo
    {
        public static bool EnablePromiseTracking;
        public static event EventHandler<ExceptionEventArgs> UnhandledException;

        internal readonly Settler s;

        public Promise()
        {
            s = new Settler(this);
        }

        public Promise(Action<Action, Action<Exception>> resolver) : this()
        {
            // An exception thrown by resolver reaches the caller here instead of rejecting the
            // promise, unlike RSG, which catches it and calls Reject.
            resolver(Resolve, Reject);
        }

        public int Id => s.Id;
        public string Name => s.Name;
        public PromiseState CurState => s.State;

        internal static Settler Of(IPromise promise) => ((Promise)promise)?.s;

        internal static void Unhandled(object sender, Exception e) => UnhandledException?.Invoke(sender, new ExceptionEventArgs(e));

        internal static Func<Exception, IPromise> Handle(Action<Exception> onRejected) =>
            onRejected == null ? null : e => { onRejected(e); return null; };

        // Resolved: next follows onResolved's promise; rejected: onRejected's, or the same rejection.
        internal static Promise Next(Settler source, Func<IPromise> onResolved, Func<Exception, IPromise> onRejected)
        {
            var next = new Promise();
            source.Chain(next.s, () =>
            {
                if (source.State == PromiseState.Resolved)
                    next.s.Follow(Of(onResolved()));
                else if (onRejected == null)
                    next.s.Settle(source);
                else
                    next.s.Follow(Of(onRejected(source.Error)));
            });
            return next;
        }

        public void Resolve() => s.Settle(PromiseState.Resolved, null, null);

        public void Reject(Exception ex) => s.Settle(PromiseState.Rejected, null, ex);

        public void ReportProgress(float progress) => s.Report(progress);

        public IPromise WithName(string name)
        {
            s.Name = name;
            return this;
        }

        public IPromise Progress(Action<float> onProgress)
        {
            s.OnProgress(onProgress);
            return this;
        }

        public void Done() => Catch(e => Unhandled(this, e));

        public void Done(Action onSuccess) => Next(s, Call(onSuccess), null).Catch(e => Unhandled(this, e));

        public void Done(Action onSuccess, Action<Exception> onError) =>
            Next(s, Call(onSuccess), Handle(onError)).Catch(e => Unhandled(this, e));

        public IPromise Catch(Action<Exception> onRejected) => Next(s, () => null, Handle(onRejected));

        static Func<IPromise> Call(Action action) => () => { action(); return null; };

        public IPromise Then(Func<IPromise> onResolved) => Next(s, onResolved, null);

        public IPromise Then(Action onResolved) => Next(s, Call(onResolved), null);

        public IPromise Then(Func<IPromise> onResolved, Action<Exception> onRejected) => Next(s, onResolved, Handle(onRejected));

        public IPromise Then(Action onResolved, Action<Exception> onRejected) => Next(s, Call(onResolved), Handle(onRejected));

        public IPromise Then(Func<IPromise> onResolved, Action<Exception> onRejected, Action<float> onProgress)
        {
            s.OnProgress(onProgress);
            return Next(s, onResolved, Handle(onRejected));
        }

        public IPromise Then(Action onResolved, Action<Exception> onRejected, Action<float> onProgress) =>
            Then(Call(onResolved), onRejected, onProgress);

        public IPromise ThenAll(Func<IEnumerable<IPromise>> chain) => Then(() => All(chain()));

        public IPromise ThenSequence(Func<IEnumerable<Func<IPromise>>> chain) => Then(() => Sequence(chain()));

        public IPromise ThenRace(Func<IEnumerable<IPromise>> chain) => Then(() => Race(chain()));

        public IPromise Finally(Action onComplete)
        {
            var next = new Promise();
            s.Pass(next.s, onComplete);
            return next;
        }

        public IPromise ContinueWith(Func<IPromise> onComplete) => Next(s, onComplete, e => onComplete());

        public static IEnumerable<IPromiseInfo> GetPendingPromises() => Settler.Tracked.ToArray();

        static IPromise All(IEnumerable<Settler> promises)
        {
            var all = new Promise();
            Settler.All(promises, all.s, values => all.Resolve());
            return all;
        }

        public static IPromise All(IEnumerable<IPromise> promises) => All(promises.Select(Of));

        public static IPromise All(IPromise<float>[] promises, params IPromise[] rest) =>
            All(promises.Select(Promise<float>.Of).Concat(rest.Select(Of)));

        public static IPromise Sequence(params Func<IPromise>[] chain) => Sequence((IEnumerable<Func<IPromise>>)chain);

        public static IPromise Sequence(IEnumerable<Func<IPromise>> chain) =>
            chain.Aggregate(Resolved(), (previous, next) => ((Promise)previous).Then(next));

        public static IPromise Race(params IPromise[] promises) => Race((IEnumerable<IPromise>)promises);

        public static IPromise Race(IEnumerable<IPromise> promises)
        {
            var race = new Promise();
            Settler.Race(promises.Select(Of), race.s);
            return race;
        }

        public static IPromise Resolved()
        {
            var promise = new Promise();
            promise.Resolve();
            return promise;
        }

        public static IPromise Rejected(Exception ex)
        {
            var promise = new Promise();
            promise.Reject(ex);
            return promise;
        }
    }

    public class Promise<T> : IPromise<T>, IPromiseInfo
    {
        internal readonly Settler s;

        public Promise()
        {
            s = new Settler(this);
        }

        public Promise(Action<Action<T>, Action<Exception>> resolver) : this()
        {
            // An exception thrown by resolver is not caught here either, whereas RSG rejects the
            // promise with it.
            resolver(Resolve, Reject);
        }

        public int Id => s.Id;
        public string Name => s.Name;
        public PromiseState CurState => s.State;

        internal static Settler Of(IPromise<T> promise) => ((Promise<T>)promise).s;

        Func<IPromise> Call(Func<T, IPromise> onResolved) => () => onResolved((T)s.Value);

        Func<IPromise> Call(Action<T> onResolved) => () => { onResolved((T)s.Value); return null; };

        public void Resolve(T value) => s.Settle(PromiseState.Resolved, value, null);

        public void Reject(Exception ex) => s.Settle(PromiseState.Rejected, null, ex);

        public void ReportProgress(float progress) => s.Report(progress);

        public IPromise<T> WithName(string name)
        {
            s.Name = name;
            return this;
        }

        public IPromise<T> Progress(Action<float> onProgress)
        {
            s.OnProgress(onProgress);
            return this;
        }

        public void Done() => Catch(e => Promise.Unhandled(this, e));

        public void Done(Action<T> onResolved) => Promise.Next(s, Call(onResolved), null).Catch(e => Promise.Unhandled(this, e));

        public void Done(Action<T> onResolved, Action<Exception> onRejected) =>
            Promise.Next(s, Call(onResolved), Promise.Handle(onRejected)).Catch(e => Promise.Unhandled(this, e));

        public IPromise Catch(Action<Exception> onRejected) => Promise.Next(s, () => null, Promise.Handle(onRejected));

        public IPromise<T> Catch(Func<Exception, T> onRejected)
        {
            var next = new Promise<T>();
            s.Chain(next.s, () =>
            {
                if (s.State == PromiseState.Resolved)
                    next.s.Settle(s);
                else
                    next.Resolve(onRejected(s.Error));
            });
            return next;
        }

        public IPromise Then(Func<T, IPromise> onResolved) => Promise.Next(s, Call(onResolved), null);

        public IPromise Then(Action<T> onResolved) => Promise.Next(s, Call(onResolved), null);

        public IPromise Then(Func<T, IPromise> onResolved, Action<Exception> onRejected) =>
            Promise.Next(s, Call(onResolved), Promise.Handle(onRejected));

        public IPromise Then(Action<T> onResolved, Action<Exception> onRejected) =>
            Promise.Next(s, Call(onResolved), Promise.Handle(onRejected));

        public IPromise Then(Func<T, IPromise> onResolved, Action<Exception> onRejected, Action<float> onProgress)
        {
            s.OnProgress(onProgress);
            return Then(onResolved, onRejected);
        }

        public IPromise Then(Action<T> onResolved, Action<Exception> onRejected, Action<float> onProgress)
        {
            s.OnProgress(onProgress);
            return Then(onResolved, onRejected);
        }

        public IPromise ThenAll(Func<T, IEnumerable<IPromise>> chain) => Then(value => Promise.All(chain(value)));

        public IPromise ThenRace(Func<T, IEnumerable<IPromise>> chain) => Then(value => Promise.Race(chain(value)));

        public IPromise<T> Finally(Action onComplete)
        {
            var next = new Promise<T>();
            s.Pass(next.s, onComplete);
            return next;
        }

        public IPromise ContinueWith(Func<IPromise> next) => Promise.Next(s, next, e => next());

        public static IPromise<IEnumerable<T>> All(params IPromise<T>[] promises) => All((IEnumerable<IPromise<T>>)promises);

        public static IPromise<IEnumerable<T>> All(IEnumerable<IPromise<T>> promises)
        {
            var all = new Promise<IEnumerable<T>>();
            Settler.All(promises.Select(Of), all.s, values => all.Resolve(Array.ConvertAll(values, v => (T)v)));
            return all;
        }

        public static IPromise<T> Race(params IPromise<T>[] promises) => Race((IEnumerable<IPromise<T>>)promises);

        public static IPromise<T> Race(IEnumerable<IPromise<T>> promises)
        {
            var race = new Promise<T>();
            Settler.Race(promises.Select(Of), race.s);
            return race;
        }

        public static IPromise<T> Resolved(T value)
        {
            var promise = new Promise<T>();
            promise.Resolve(value);
            return promise;
        }

        public static IPromise<T> Rejected(Exception ex)
        {
            var promise = new Promise<T>();
            promise.Reject(ex);
            return promise;
        }
    }
}
