/*
 * An exception that carries an integer error code; CommandOptions turns that code into the process
 * exit code.
 */
using System;
using System.Runtime.Serialization;
using RdClient.Properties;

namespace RdClient.Registration
{
    [Serializable]
    internal sealed class RegException : Exception
    {
        private int errorcode;

        public RegException(int errorcode) : base(Strings.InvalidSetup)
        {
            this.errorcode = errorcode;
        }

        public int ErrorCode
        {
            get { return errorcode; }
        }

        /// <summary>
        /// The message is formatted from the error code, so the base text passed in the constructor
        /// is never what callers read from Message.
        /// </summary>
        public override string Message
        {
            get { return string.Format(Strings.RegExceptionErrorCode, errorcode); }
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("RegException.ErrorCode", 0);
            info.AddValue("RegException.Message", string.Empty);
        }
    }
}
