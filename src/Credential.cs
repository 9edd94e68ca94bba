using System;
using System.Linq;

namespace RdClient
{
    /// <summary>
    /// A logon: either typed in (the password encrypted with Talnevik.Password) or a reference by
    /// name to an entry of Setup.CredentialList.
    /// </summary>
    [Serializable()]
    class Credential : ICloneable
    {
        private string name = string.Empty;
        private string userName = string.Empty;
        private string domain = string.Empty;
        private string password = string.Empty;
        private bool useCredentialList;

        /// <summary>
        /// An empty, typed-in credential
        /// </summary>
        internal Credential()
        {
        }

        /// <summary>
        /// A reference to the credential list entry of this name
        /// </summary>
        internal Credential(string name)
        {
            this.name = name;
            this.useCredentialList = true;
        }

        /// <summary>
        /// A typed-in credential; the password comes encrypted
        /// </summary>
        internal Credential(string userName, string password, string domain)
        {
            this.userName = userName;
            this.password = password;
            this.domain = domain;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        internal string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        internal string UserName
        {
            get { return this.userName; }
            set { this.userName = value; }
        }

        internal string Domain
        {
            get { return this.domain; }
            set { this.domain = value; }
        }

        /// <summary>
        /// The encrypted password
        /// </summary>
        internal string Password
        {
            get { return this.password; }
            set { this.password = value; }
        }

        internal bool UseCredentialList
        {
            get { return this.useCredentialList; }
        }

        /// <summary>
        /// The credential to log on with: the list entry this one refers to (null when the list
        /// has none of that name), or this one itself.
        /// </summary>
        internal Credential GetCredential()
        {
            return this.useCredentialList ? Setup.CredentialList.FirstOrDefault(c => c.Name == this.name) : this;
        }
    }
}
