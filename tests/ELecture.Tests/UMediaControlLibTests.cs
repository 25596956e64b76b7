/*
 * Puts a managed connection point where the player control would be, passes it to the generated
 * event provider, and checks the whole event round trip. Adding handlers must advise sinks on the
 * _IUMediaPlayerEvents connection point. Calling those sinks must reach only the matching handler.
 * Removing a handler must unadvise its own sink.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using UMediaControlLib;
using Xunit;

namespace ELecture.Tests
{
    /// <summary>
    /// The event provider on a managed connection point in the player control's place.
    /// </summary>
    public class UMediaControlLibTests
    {
        /// <summary>
        /// FindConnectionPoint records the requested IID and returns this same object, so the
        /// provider advises straight into m_Sinks.
        /// </summary>
        class Control : IConnectionPointContainer, IConnectionPoint
        {
            public Guid m_Requested;
            public Dictionary<int, object> m_Sinks = new Dictionary<int, object>();
            int m_nCookie;

            public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
            {
                m_Requested = riid;
                ppCP = this;
            }

            public void Advise(object pUnkSink, out int pdwCookie)
            {
                // Pre-increment makes the cookies 1, 2, … and never 0.
                pdwCookie = ++m_nCookie;
                m_Sinks.Add(pdwCookie, pUnkSink);
            }

            public void Unadvise(int dwCookie)
            {
                m_Sinks.Remove(dwCookie);
            }

            public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }
            public void GetConnectionInterface(out Guid pIID) { throw new NotImplementedException(); }
            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { throw new NotImplementedException(); }
            public void EnumConnections(out IEnumConnections ppEnum) { throw new NotImplementedException(); }
        }

        [Fact]
        public void ProviderAdvisesForwardsAndUnadvises()
        {
            Control control = new Control();
            _IUMediaPlayerEvents_Event events = new _IUMediaPlayerEvents_EventProvider(control);
            int nStarted = 0;
            int nErrors = 0;
            _IUMediaPlayerEvents_OnStartEventHandler onStart = delegate { nStarted++; };
            events.OnStart += onStart;
            events.OnError += delegate (int nType, int nID) { nErrors++; };

            Assert.Equal(typeof(_IUMediaPlayerEvents).GUID, control.m_Requested);
            // Two handlers of different events give two sinks, one advised per handler.
            Assert.Equal(2, control.m_Sinks.Count);

            // The control calls every advised sink; only the one holding OnStart forwards it.
            foreach (object sink in control.m_Sinks.Values)
                ((_IUMediaPlayerEvents_SinkHelper)sink).OnStart();
            Assert.Equal(1, nStarted);
            Assert.Equal(0, nErrors);

            events.OnStart -= onStart;
            // Removing OnStart unadvises its sink by cookie, leaving only the OnError sink.
            Assert.Single(control.m_Sinks);
            foreach (object sink in control.m_Sinks.Values)
                ((_IUMediaPlayerEvents_SinkHelper)sink).OnStart();
            // The remaining sink does not forward OnStart, so the count stays at 1.
            Assert.Equal(1, nStarted);
        }
    }
}
