// Stand-in for the media player's ActiveX control (AxUMediaControlLib), which Mono cannot host:
// a plain Control with the members the console calls. It plays nothing; Play shows the media
// server and live alias it was told and raises OnStart, as the control does once it plays.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AxUMediaControlLib
{
    public class _IUMediaPlayerEvents_OnErrorEvent
    {
        public int nErrorType;
        public int nErrorID;

        public _IUMediaPlayerEvents_OnErrorEvent(int nErrorType, int nErrorID)
        {
            this.nErrorType = nErrorType;
            this.nErrorID = nErrorID;
        }
    }

    public delegate void _IUMediaPlayerEvents_OnErrorEventHandler(object sender, _IUMediaPlayerEvents_OnErrorEvent e);

    public class AxUMediaPlayer : Control, ISupportInitialize
    {
        private string m_sMediaServer = "";
        private string m_sAlias = "";

        public event EventHandler OnStart;
        public event _IUMediaPlayerEvents_OnErrorEventHandler OnError;

        /// <summary>
        /// The control's saved state in the form's resources; the stand-in keeps none.
        /// </summary>
        public AxHost.State OcxState { get; set; }

        /// <summary>
        /// No video is decoded here.
        /// </summary>
        public bool VideoExists
        {
            get { return false; }
        }

        public int VideoFrameWidth
        {
            get { return 0; }
        }

        public int VideoFrameHeight
        {
            get { return 0; }
        }

        public void UseMediaServer(string sMediaServerIPAddr)
        {
            m_sMediaServer = sMediaServerIPAddr;
        }

        public void UseTCP()
        {
        }

        public void UseRTPMulticast()
        {
        }

        public void UseLiveAlias(string sSourceAlias)
        {
            m_sAlias = sSourceAlias;
        }

        public void UseSessionID(string sSessionID)
        {
        }

        public void EnableContextMenu(int bEnable)
        {
        }

        public void UseCustomErrorHandler(bool bVal)
        {
        }

        public void Play()
        {
            Text = m_sMediaServer + " / " + m_sAlias;
            Invalidate();
            if (OnStart != null)
            {
                OnStart(this, EventArgs.Empty);
            }
        }

        public void Stop()
        {
            Text = "";
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
