/*
 * A user control that binds one named camera property to a slider, a number box and an Auto check
 * box, and keeps all three in step with the camera. The constructor reads the property's range,
 * step, default and auto flag from the camera. When SaveProperty is set, it then replaces the
 * value and mode with those stored in CameraSettings. User changes from either input pass through
 * the private Value setter, which updates both controls and the camera. On dispose, the value and
 * mode are written back to CameraSettings when SaveProperty is set.
 */
using System;
using Renvadex.CaptureLib;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace ContactAngleMeter.UserControl
{
    public partial class PropertyControlBox : System.Windows.Forms.UserControl
    {
        #region variables

        /// <summary>
        /// Camera this control reads the property from and writes it to; value changes and Auto
        /// toggles call into it.
        /// </summary>
        private Camera _renvadexCamera; 
        
        // Will be passed to constructor and stored internal
        private string _propertyName;

        // Default Value of Property to be set
        private int _defaultVal;

        // Storing the value change by internally
        private int _myVal;

        /// <summary>
        /// Descriptors for the settings entries named after the property and after the property
        /// plus "Mode"; set in CustomInitComponents and used again in Dispose.
        /// </summary>
        private PropertyDescriptor _propertyValue;
        private PropertyDescriptor _propertyMode;
        #endregion

        // Dispose
        protected override void Dispose(bool disposing)
        {
            // Runs whatever the disposing flag is, storing the value as a string and the Auto
            // state in CameraSettings; both descriptors must already be set by
            // CustomInitComponents.
            if (Properties.Settings.Default.SaveProperty)
            {
                _propertyValue.SetValue(Properties.CameraSettings.Default, Convert.ToString(Value));
                _propertyMode.SetValue(Properties.CameraSettings.Default,
                                       isChecked);
            }
            
            if (disposing && (components != null))
            {
                components.Dispose();
            } 
            base.Dispose(disposing);
        }

        #region private utilties

        // value property used to update the appropriate values in Camera and NumericUpDown, TrackBar
        private int Value
        {
            get
            {
                return _myVal;
            }
            set
            {
                // Only a real change goes further, and in Auto mode the controls move but the
                // camera is not told.
                if(_myVal != value)
                {
                    // Update Controls
                    _myVal = value;
                    // _myVal is updated before these two assignments, so the ValueChanged handlers
                    // they fire see no difference and do not re-enter the setter.
                    propertyTrackBar.Value = _myVal;
                    propertyNumericUpDown.Value = _myVal;
                    // Change Camera Settings
                    if(!isChecked)
                        _renvadexCamera.SetPropertyValues(_propertyName, _myVal, false);
                }
            }
        }

        #endregion

        #region public utilites

        public int DefaultValue
        {
            get
            {
                return _defaultVal;
            }
            set
            {
                _defaultVal = value;
            }
        }

        /// <summary>
        /// One step value sets both the small and large change of the slider; the getter reports
        /// SmallChange.
        /// </summary>
        public int StepSize
        {
            get
            {
                return propertyTrackBar.SmallChange;
            }
            set
            {
                propertyTrackBar.SmallChange = value;
                propertyTrackBar.LargeChange = value;
            }
        }

        /// <summary>
        /// Minimum and maximum are mirrored onto slider and number box, and both getters read the
        /// slider.
        /// </summary>
        public int MinimumValue
        {
            get 
            {
                return propertyTrackBar.Minimum;
            }
            set
            {
                propertyTrackBar.Minimum = value;
                propertyNumericUpDown.Minimum = value;
            }
        }
        public int MaximumValue
        {
            get 
            {
                return propertyTrackBar.Maximum;
            }
            set
            {
                propertyTrackBar.Maximum = value;
                propertyNumericUpDown.Maximum = value;
            }
        }

        /// <summary>
        /// The caption gets a space before each capital A–Z letter and is trimmed, so
        /// "WhiteBalance" shows as "White Balance"; the unchanged name is kept for camera and
        /// settings lookups.
        /// </summary>
        public string PropertyName
        {
            get { return _propertyName; }
            set
            {
                StringBuilder stringBuilder = new StringBuilder();

                foreach (char c in value)
                {
                    if (c >= 'A' && c <= 'Z')
                    {
                        stringBuilder.Append(" ");
                    }
                    stringBuilder.Append(c);
                }
                propertyBox.Text = stringBuilder.ToString().Trim();
                _propertyName = value;
            }
        }

        /// <summary>
        /// The Auto state lives only in the check box; changing it raises CheckedChanged, which
        /// reconfigures the inputs and the camera.
        /// </summary>
        public bool isChecked
        {
            get
            {
                return propertyCheckBox.Checked;
            }
            set
            {
                propertyCheckBox.Checked = value;
            }
        }
        #endregion

        // Constructor Takes the captureobject and name of the property to be handled
        public PropertyControlBox(ref Camera camera, string propertyname)
            : base()
        {
            // Controls must exist before PropertyName writes the caption, and the name and camera
            // must be set before CustomInitComponents queries the camera.
            InitializeComponent();

            PropertyName = propertyname;
            
            _renvadexCamera = camera;

            CustomInitComponents();

            // The slider handler is attached only after initialisation, so the slider moves made
            // in CustomInitComponents do not reach it.
            propertyTrackBar.ValueChanged +=
                new MediaSlider.ValueChangedDelegate(propertyTrackBar_ValueChanged); 
            
            propertyTrackBar.Refresh();
        }

        #region CheckBox

        private void propertyCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Auto on: both inputs are disabled, the slider button turns grey and moves to the
            // default, and the camera gets the default with its auto flag set.
            if (propertyCheckBox.CheckState == CheckState.Checked)
            {
                propertyTrackBar.Enabled = false;
                propertyTrackBar.Value = _defaultVal;
                propertyTrackBar.ButtonColor = Color.LightGray;
                propertyNumericUpDown.Enabled = false;
                _renvadexCamera.SetPropertyValues(_propertyName, DefaultValue, true);
            }
            else
            {
                // Auto off: the inputs are enabled again, the button gets back its designer
                // colour, and the camera gets the current Value in manual mode.
                propertyTrackBar.Enabled = true;
                propertyNumericUpDown.Enabled = true;
                propertyTrackBar.ButtonColor = Color.FromArgb(160, 0, 0, 0);
                _renvadexCamera.SetPropertyValues(_propertyName, Value, false);
            }
        }

        #endregion

        /// <summary>
        /// initialize other private variables
        /// </summary>
        private void CustomInitComponents()
        {
            int minvalue;
            int maxvalue;
            int stepsize;
            int defaultvalue;
            bool isauto;

            // The camera reports the range, step, default and its own auto flag for the property
            // looked up by name.
            _renvadexCamera.GetPropertyValues(PropertyName, out minvalue, out maxvalue, out stepsize,
                                             out defaultvalue, out isauto);

            // A default outside the bounds becomes the minimum, so range 0..100 with default 120
            // gives 0. This keeps the Value assignments below inside the number box's range,
            // which it would otherwise reject.
            if(defaultvalue > maxvalue || defaultvalue < minvalue)
            {
                defaultvalue = minvalue; // lowest is the default
            }

            // The range and default go straight onto the controls first; the properties below set
            // the same range again and also record the step and default.
            propertyTrackBar.Maximum = maxvalue;
            propertyTrackBar.Minimum = minvalue;
            propertyTrackBar.Value = defaultvalue;

            propertyNumericUpDown.Maximum = maxvalue;
            propertyNumericUpDown.Minimum = minvalue;
            propertyNumericUpDown.Value = defaultvalue;

            MaximumValue = maxvalue;
            MinimumValue = minvalue;
            StepSize = stepsize;
            DefaultValue = defaultvalue;
            isChecked = isauto;
            // The setter skips equal values, so with _myVal still 0, a default of 0 sends nothing
            // to the camera here.
            Value = DefaultValue;

            // CameraSettings must define a setting named exactly as the property and another with
            // "Mode" appended, or no descriptor is found for GetValue.
            _propertyValue = TypeDescriptor.GetProperties(Properties.CameraSettings.Default)[_propertyName];
            object propVal = _propertyValue.GetValue(Properties.CameraSettings.Default);

            _propertyMode = TypeDescriptor.GetProperties(Properties.CameraSettings.Default)[_propertyName + "Mode"];
            object modeVal = _propertyMode.GetValue(Properties.CameraSettings.Default);
            // The stored mode replaces the camera's own only when property values are saved.
            if (Properties.Settings.Default.SaveProperty)
                propertyCheckBox.Checked = Convert.ToBoolean(modeVal);

            // need at any case
            int val;
            // A stored value that is not an integer string, such as "abc", falls back to
            // DefaultValue.
            bool result = Int32.TryParse(Convert.ToString(propVal), out val);

            if(result == false)
            {
                propVal = DefaultValue;
            }

            // Without SaveProperty the camera default is used; with it, the stored value and mode
            // replace it, and a failed conversion reaches the constructor's caller unchanged.
            if (!Properties.Settings.Default.SaveProperty)
            {
                Value = DefaultValue;
            }
            else
            {
                try
                {
                    Value = Convert.ToInt32(propVal);
                    propertyCheckBox.Checked = Convert.ToBoolean(modeVal);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Sends a changed number box value through Value, which moves the slider and updates the
        /// camera.
        /// </summary>
        private void propertyNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            int val = (int)((NumericUpDown) sender).Value;

            if(Value != val)
            {
                Value = val;
            }
        }

        /// <summary>
        /// Sends a changed slider value through Value, which moves the number box and updates the
        /// camera.
        /// </summary>
        private void propertyTrackBar_ValueChanged(object sender, EventArgs e)
        {
            int val = ((MediaSlider) sender).Value;

            if(Value != val)
            {
                Value = val;
            }
        }
    }
}
