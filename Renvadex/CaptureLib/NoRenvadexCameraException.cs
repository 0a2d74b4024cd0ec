/*
 * A serializable exception whose constructors take either a ready message or a format string with
 * arguments that string.Format turns into the message, optionally wrapping an inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace Renvadex.CaptureLib {
        [Serializable]
        public class NoRenvadexCameraException : Exception {
                #region Constructors

                public NoRenvadexCameraException()
                {
                }


                public NoRenvadexCameraException(string message)
                        : base(message)
                {
                }


                /// <summary>
                /// The message is built before the base constructor runs, so ("Device {0} failed",
                /// 2) gives "Device 2 failed"; a placeholder with no matching argument throws
                /// FormatException instead.
                /// </summary>
                public NoRenvadexCameraException( string format, params object[] args )
                        : base( string.Format( format, args) )
                {
                }


                public NoRenvadexCameraException(string message, Exception innerException)
                        : base(message, innerException)
                {
                }


                public NoRenvadexCameraException( string format, Exception innerException, params object[] args )
                        : base( string.Format( format, args), innerException )
                {
                }


	/// <summary>
	/// Deserialization calls this constructor, and it restores the base Exception state from info.
	/// </summary>
	protected NoRenvadexCameraException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
                #endregion
        }
}
