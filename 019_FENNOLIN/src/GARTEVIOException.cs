/*
 * Defines an exception that carries a numeric error code, a description, a wrapped exception, an
 * action flag and extra arguments, or else an optional HTTP status; constructors chain so each
 * overload sets only the fields it adds.
 */
using System;
using System.Net;

namespace FENNOLIN
{
	public class GARTEVIOException : Exception
	{
		private string _Description = string.Empty;
		private int _ErrorCode = 0;
		/// <summary>
		/// Starts as a new empty exception, so ExceptionObj is non-null unless a null is passed in.
		/// </summary>
		private Exception _ExceptionObj = new Exception();
		private bool _IsActionError = false;
		private object[] _Args;
		private HttpStatusCode? _ErrorType;

		public int ErrorCode
		{
			get { return _ErrorCode; }
		}

		public string ErrorCodeRef
		{
			get
			{
				// Code 42 without the action flag gives "GE42"; with it, "AE42".
				return string.Format("{0}{1}",
									_IsActionError ? "AE" : "GE",
									_ErrorCode.ToString());
			}
		}

		public string Description
		{
			get { return _Description; }
		}

		public Exception ExceptionObj
		{
			get { return _ExceptionObj; }
		}

		/// <summary>
		/// Get a value indicating whether this is an exception thrown by an Action.
		/// </summary>
		public bool IsActionError
		{
			get { return _IsActionError; }
		}

		public HttpStatusCode? ErrorType
		{
			get { return _ErrorType; }
		}
		public object[] Args
		{
			get { return _Args; }
		}

		public GARTEVIOException(int errorCode)
			: this(errorCode, string.Empty)
		{
		}

		public GARTEVIOException(int errorCode, string description)
		{
			_ErrorCode = errorCode;
			_Description = description;
		}

		public GARTEVIOException(int errorCode, string description, Exception exceptionObj)
			: this(errorCode, description)
		{
			_ExceptionObj = exceptionObj;
			// The inner message is appended after a space, so an empty description yields "
			// Timeout".
			_Description = _Description + " " + exceptionObj.Message;
		}

		public GARTEVIOException(int errorCode, string description, Exception exceptionObj, params object[] args)
			: this(errorCode, description, exceptionObj)
		{
			_Args = args;
		}

		public GARTEVIOException(int errorCode, string description, bool isActionError, params object[] args)
			: this(errorCode, description)
		{
			_IsActionError = isActionError;
			_Args = args;
		}

		/// <summary>
		/// Only ErrorType is set here; ErrorCode stays 0 and Description stays empty.
		/// </summary>
		public GARTEVIOException(HttpStatusCode errorType)
		{
			_ErrorType = errorType;
		}
	}
}
