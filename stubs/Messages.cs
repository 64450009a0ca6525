// Stand-in for the host program's messages and message window: a message is shown by writing its text
// to the writer the message wrapper was given (standard error unless the host gives another).
using System.IO;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.Common.Messages.Interfaces;

namespace torneTec.Common.Messages.Interfaces
{
    public interface IMessage
    {
        string Text { get; }
    }
}

namespace torneTec.PlatformBase.Messages
{
    public class IDS_INVALID_ASSIGNMENT_PARAMS_BOARD_NAME : IMessage
    {
        public string Text
        {
            get { return "The assignment by board name needs a board name."; }
        }
    }

    public class IDS_INVALID_ASSIGNMENT_PARAMS_SERIAL_NUMBER : IMessage
    {
        public string Text
        {
            get { return "The assignment by location needs the board's serial number."; }
        }
    }
}

namespace torneTec.Common.MessageHandler.MessageWrapper
{
    public interface IContext : System.IDisposable
    {
        void Show();
    }
}

namespace torneTec.PlatformManagement
{
    public class MessageWrapper
    {
        private readonly TextWriter m_writer;

        public MessageWrapper(TextWriter writer)
        {
            m_writer = writer;
        }

        /// <summary>
        /// Gives a context that shows <paramref name="message"/> when asked to.
        /// </summary>
        public IContext CreateLazyContext(IMessage message)
        {
            return new Context(m_writer, message);
        }

        private class Context : IContext
        {
            private readonly TextWriter m_writer;
            private readonly IMessage m_message;

            public Context(TextWriter writer, IMessage message)
            {
                m_writer = writer;
                m_message = message;
            }

            public void Show()
            {
                m_writer.WriteLine(m_message.Text);
            }

            public void Dispose()
            {
                m_writer.Flush();
            }
        }
    }
}
