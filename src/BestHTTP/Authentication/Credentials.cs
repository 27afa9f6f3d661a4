using System;

namespace BestHTTP.Authentication
{
    /// <summary>
    /// User credentials for authentication.
    /// </summary>
    public sealed class Credentials
    {
        /// <summary>
        /// Type of the authentication.
        /// </summary>
        public AuthenticationTypes Type { get; private set; }

        /// <summary>
        /// User's name
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// User's password
        /// </summary>
        public string Password { get; private set; }

        /// <summary>
        /// Constructor that sets the UserName and the Password fields of the object. The Type field will be set to Unknown.
        /// </summary>
        public Credentials(string userName, string password)
            :this(AuthenticationTypes.Unknown, userName, password)
        {}

        /// <summary>
        /// Constructor that sets all field of the object
        /// </summary>
        public Credentials(AuthenticationTypes type, string userName, string password)
        {
            // Values are fixed here. The private setters keep them unchanged from outside the
            // class. The two-argument constructor leaves Type as Unknown.
            this.Type = type;
            this.UserName = userName;
            this.Password = password;
        }
    }
}
