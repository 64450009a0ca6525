// Stand-in for the host program's automation helpers (torneTec.Common.Automation): the marshalling of
// COM calls to the thread that created an object, and the flag that marks a call as made by automation.
using System;
using System.Threading;

namespace torneTec.Common.Automation
{
    /// <summary>
    /// Runs calls on the synchronization context that was current when the invoker was created.
    /// </summary>
    public class STAInvoker
    {
        public delegate T STACallWrapper<T>();
        public delegate TResult STACallWrapper<TResult, TArg>(TArg arg);
        public delegate void STACallWrapperVoid();
        public delegate void STACallWrapperVoid<T>(T arg);

        private readonly SynchronizationContext m_context = SynchronizationContext.Current;

        public bool InvokeRequired
        {
            get { return m_context != null && SynchronizationContext.Current != m_context; }
        }

        public T Call<T>(STACallWrapper<T> call)
        {
            T result = default(T);
            Send(delegate { result = call(); });
            return result;
        }

        public TResult Call<TResult, TArg>(STACallWrapper<TResult, TArg> call, TArg arg)
        {
            TResult result = default(TResult);
            Send(delegate { result = call(arg); });
            return result;
        }

        public void Call(STACallWrapperVoid call)
        {
            Send(delegate { call(); });
        }

        public void Call<T>(STACallWrapperVoid<T> call, T arg)
        {
            Send(delegate { call(arg); });
        }

        private void Send(Action action)
        {
            if (m_context == null)
            {
                action();
                return;
            }
            // the call runs as it would on the creating thread: with that thread's context current
            m_context.Send(delegate
            {
                SynchronizationContext previous = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(m_context);
                try
                {
                    action();
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(previous);
                }
            }, null);
        }
    }

    /// <summary>
    /// Marks the calls made on this thread as automation calls until it is disposed.
    /// </summary>
    public class AutomationFlag : IDisposable
    {
        [ThreadStatic]
        private static bool s_automated;

        private readonly bool m_previous;

        public AutomationFlag(bool automated)
        {
            m_previous = s_automated;
            s_automated = automated;
        }

        internal static bool IsSet
        {
            get { return s_automated; }
        }

        public void Dispose()
        {
            s_automated = m_previous;
        }
    }
}
