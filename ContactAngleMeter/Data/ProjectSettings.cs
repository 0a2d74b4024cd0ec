/*
 * Holds one process-wide settings object that is created on first access through Instance. Its
 * constructor seeds DeviceNo from the stored camera number in CameraSettings. Callers read and
 * write its public fields directly, and setting Setcamera to true raises SetcameraStatusChanged
 * with a null sender.
 */
using System;
using System.Collections.Generic;
using ContactAngleMeter.Properties;

namespace ContactAngleMeter.Data
{
    /// <summary>
    /// Sole Instance of a project
    /// </summary>
    public class ProjectSettings
    {
        #region Fields

        private static ProjectSettings _instance;
        private static readonly object SyncRoot = new object();
        public bool CameraSelect;
        public bool IndexChange;

        public List<String> CameraList { get; set; }
        public int DeviceNo;
        #endregion

        #region Instance

        public static ProjectSettings Instance
        {
            get
            {
                if (_instance == null)
                lock (SyncRoot)
                {
                    // The value is checked again inside the lock because another thread may have
                    // created the instance between the first check and acquiring SyncRoot.
                    if (_instance == null)
                    {
                        _instance = new ProjectSettings();
                    }
                }

                return _instance;

            }
        }

        #endregion

        #region Public Methods
         
        private ProjectSettings()
		{
            DeviceNo = CameraSettings.Default.CamNo;
        }

        #endregion

        public event EventHandler SetcameraStatusChanged;
	 
        private bool _setcamera;

        public bool Setcamera
        {
            get { return _setcamera; }
            set
            {
                _setcamera = value;
                // Only a true value raises the event; assigning false just stores it.
                if (Setcamera && SetcameraStatusChanged != null)
                {
                    SetcameraStatusChanged(null, EventArgs.Empty);
                } 
            }
        }
    }
}
