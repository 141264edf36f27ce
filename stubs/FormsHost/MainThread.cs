// Part of the phone stand-in: the platform's main thread, which runs the work that the app posts
// to it and counts the async event handlers that are still running.
using System.Collections.Concurrent;

namespace BrareLix.FormsHost;

sealed class MainThread : SynchronizationContext
{
    readonly BlockingCollection<(SendOrPostCallback Work, object State)> queue = new();
    int runningHandlers;

    public int ThreadId { get; private set; }

    public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

    public override void Send(SendOrPostCallback d, object state)
    {
        if (Environment.CurrentManagedThreadId == ThreadId)
        {
            d(state);
            return;
        }
        using var done = new ManualResetEventSlim();
        Post(_ => { d(state); done.Set(); }, null);
        done.Wait();
    }

    public override SynchronizationContext CreateCopy() => this;

    // An async void method (an event handler) starts and ends.
    public override void OperationStarted() => Interlocked.Increment(ref runningHandlers);
    public override void OperationCompleted() => Interlocked.Decrement(ref runningHandlers);

    /// <summary>
    /// Runs the action on the calling thread, as the main thread, then the posted work until no
    /// event handler is running and settled holds.
    /// </summary>
    public void Run(Action action, Func<bool> settled)
    {
        var previous = Current;
        SetSynchronizationContext(this);
        ThreadId = Environment.CurrentManagedThreadId;
        try
        {
            action();
            while (true)
            {
                while (queue.TryTake(out var posted))
                    posted.Work(posted.State);
                if (Volatile.Read(ref runningHandlers) == 0 && settled())
                    return;
                if (!queue.TryTake(out var next, TimeSpan.FromSeconds(150)))
                    throw new TimeoutException("The app is still busy after 150 seconds.");
                next.Work(next.State);
            }
        }
        finally
        {
            SetSynchronizationContext(previous);
        }
    }
}
