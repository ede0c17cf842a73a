using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using talnenia.Common;

namespace talnenia.Infrastructure
{
    /// <summary>
    /// Receives the messages other programs send to the main program (CommonUtil.SendPipeMessage)
    /// on the named pipe CommonConstants.PipeName: one message per connection, UTF-8 text.
    /// </summary>
    public class MessagingServer
    {
        private volatile bool m_Closed;

        /// <summary>
        /// Hands each message to onMessage, on the calling thread; returns once CloseServer is
        /// called.
        /// </summary>
        public void StartServer(Action<string> onMessage)
        {
            try
            {
                while (!m_Closed)
                {
                    using (var pipe = new NamedPipeServerStream(CommonConstants.PipeName, PipeDirection.In, 1))
                    {
                        pipe.WaitForConnection();
                        if (m_Closed)
                        {
                            break;
                        }
                        string message;
                        using (var reader = new StreamReader(pipe, Encoding.UTF8))
                        {
                            message = reader.ReadToEnd();
                        }
                        try
                        {
                            onMessage(message);
                        }
                        catch (Exception ex)
                        {
                            talnenia.Controller.Controller.Log("MessagingServer " + message, ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Also when another instance holds the pipe: this one then gets no messages.
                talnenia.Controller.Controller.Log("MessagingServer", ex);
            }
        }

        /// <summary>
        /// Ends StartServer: the waiting server is woken by a connection of its own.
        /// </summary>
        public void CloseServer()
        {
            m_Closed = true;
            try
            {
                using (var pipe = new NamedPipeClientStream(".", CommonConstants.PipeName, PipeDirection.Out))
                {
                    pipe.Connect(1000);
                }
            }
            catch (Exception ex)
            {
                talnenia.Controller.Controller.Log("MessagingServer close", ex);
            }
        }
    }
}
