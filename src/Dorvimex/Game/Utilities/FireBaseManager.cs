// Stands in for the Firebase Analytics service: the game reports its traffic with the server here,
// and this plain stand-in writes those reports to the log instead of sending them.
using Dorvimex.Core.Libraries;
using Dorvimex.Core.Photon.Operations;

namespace Dorvimex.Game.Utilities
{
    /// <summary>
    /// Analytics: records the requests sent, and the responses and events received.
    /// Nothing is recorded before Init.
    /// </summary>
    public class FireBaseManager
    {
        /// <summary>
        /// Created with the class, so Instance is never null. The private constructor makes this
        /// the only instance.
        /// </summary>
        public static readonly FireBaseManager Instance = new FireBaseManager();

        /// <summary>
        /// The flag is volatile so that Record on another thread sees the value Init sets.
        /// </summary>
        private volatile bool m_inited = false;

        private FireBaseManager()
        {
        }

        /// <summary>
        /// Calls after the first do nothing.
        /// </summary>
        public void Init()
        {
            if (!m_inited)
            {
                m_inited = true;
                DorvimexLogger.Log("FireBaseManager: analytics started");
            }
        }

        /// <summary>
        /// A null request is ignored. Anything recorded before Init is dropped, not kept for later.
        /// </summary>
        public void RecordRequest(RequestBase request)
        {
            if (request != null)
            {
                Record("request", request.GetType().Name, request.Code);
            }
        }

        public void RecordResponse(ResponseBase response)
        {
            if (response != null)
            {
                Record("response", response.GetType().Name, response.Code);
            }
        }

        public void RecordEvent(EventBase theEvent)
        {
            if (theEvent != null)
            {
                Record("event", theEvent.GetType().Name, theEvent.Code);
            }
        }

        private void Record(string kind, string name, byte code)
        {
            if (m_inited)
            {
                DorvimexLogger.Log(string.Format("FireBaseManager: {0} {1} (code {2})", kind, name, code));
            }
        }
    }
}
