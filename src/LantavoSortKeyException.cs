using System;

namespace De.Lantavo.Exceptions {
    /// <summary>
    /// Thrown when the sort key of an object could not be created.
    /// </summary>
    [Serializable]
    public class LantavoSortKeyException : Exception {
        /// <summary>
        /// Constructs the exception with the exception that caused it.
        /// </summary>
        /// <param name="innerException"></param>
        public LantavoSortKeyException(Exception innerException)
            : base("The sort key could not be created.", innerException) {
        }
    }
}
