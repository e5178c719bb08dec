namespace VALMEBEX.WebSync.Server
{
  using System;

  /// <summary>
  /// Represents an exception thrown in calculating the WebSync signature.
  /// </summary>
  /// <remarks>
  /// This class implements the standard set of constructors for an exception.
  /// </remarks>
  public class SignatureException : Exception
  {
    /// <summary>
    /// Creates a new exception instance.
    /// </summary>
    /// <remarks>
    /// The default constructor.
    /// </remarks>
    public SignatureException()
      : base()
    {
    }

    /// <summary>
    /// Creates a new exception instance.
    /// </summary>
    /// <param name="message">An error message describing the error in calculating the signature.</param>
    /// <remarks>
    /// The constructor which accepts a user specified exception message.
    /// </remarks>
    public SignatureException(string message)
      : base(message)
    {
    }

    /// <summary>
    /// Creates a new exception instance.
    /// </summary>
    /// <param name="message">An error message describing the error in calculating the signature.</param>
    /// <param name="innerException">An exception resulting in calculating the signature.</param>
    /// <remarks>
    /// The constructor which accepts a user specified exception message and inner
    /// exception.
    /// </remarks>
    public SignatureException(string message, Exception innerException)
      : base(message, innerException)
    {
    }
  }
}
