using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Collections;
using System.Text;



namespace DivaServer
{
	/// <summary>
	///  .NET wrapper for the Diva API
	/// </summary>
	/// <remarks> 
	/// This class wraps the Diva API for use from .NET environments (e.g. C#
	/// languages). It handles data type conversions, string marshalling etc.
	/// To pass data types required but not contained in the native Diva API
	/// this wrapper class implements additianal complex types, e.g.
	/// VoiceDescriptorFile or .NET Formatter/Sink conforming Callback functions.
	/// </remarks>
	public sealed partial class DSAPI
	{

		/// <summary>
		///  DSAPI private contructor - prevent instanciation
		/// </summary>
		private DSAPI () { }


		/// <summary>
		/// Set the specified common initialization parameter. 
		/// </summary>
		/// <param name="Type">Common initialization parameter</param>
		/// <param name="Value">Value to set</param>
		/// <returns>
		///  ReturnCode.SUCCESS, InvalidParameter
		/// </returns>
		public static ReturnCode SetInitParameter(InitParameterType Type, uint Value) 
		{
			// The value is passed by reference because the native entry point takes a pointer to
			// it. Only a local copy is exposed, so the caller's variable is unchanged.
			return InternSetInitParameter(Type, ref Value);
		}

        /// <summary>
        /// Set the specified line initialization parameter. 
        /// </summary>
        /// <param name="LineDevice">Index of the line device to configure</param>
        /// <param name="Type">Line initialization parameter</param>
        /// <param name="Value">Value to set</param>
        /// <returns>
        ///  ReturnCode.SUCCESS, InvalidParameter
        /// </returns>
        public static ReturnCode SetDeviceInitParameter(uint LineDevice, DeviceInitParameterType Type, uint Value)
        {
            // The value is passed by reference for the same pointer reason as SetInitParameter.
            return InternSetDeviceInitParameter(LineDevice, Type, ref Value);
        }

        /// <summary>
        /// Set the specified line initialization parameter.
        /// </summary>
        /// <param name="LineDevice">Index of the line device to configure</param>
        /// <param name="Type">Line initialization parameter</param>
        /// <param name="Value">Value to set</param>
        /// <returns>
        ///  DSERR_SUCCESS, DSERR_INVALIDPARAMETER
        /// </returns>
        public static ReturnCode SetDeviceInitParameter(uint LineDevice, DeviceInitParameterType Type, string Value)
        {
            if (Value == null)
                throw new ArgumentNullException("Value");

            // The null check keeps a null string from being marshalled to the native side.
            return InternSetDeviceInitParameter(LineDevice, Type, Value);
        }

        /// <summary>
        /// Register C function callback method
        /// </summary>
        /// <param name="pHandle">Returns application handle</param>
        /// <returns>
        /// ReturnCode.SUCCESS, LibraryNotInitialized, TooManyApplications, 
        /// NotEnoughMemory
        /// </returns>
		public static ReturnCode RegisterCallback(	out IntPtr pHandle,
													EventCallback Callback, 
													uint MaxConn,
													uint RxBuffers,
													uint MaxBufferSize
												)
		{
			// Each registration overload fixes the EventMode that matches its callback or event
			// kind. Changing one without the other would make the native side misread the Callback
			// argument.
			return RegisterCB(
							out pHandle, EventMode.StdCallback, Callback, 
							IntPtr.Zero, MaxConn, RxBuffers, MaxBufferSize
							);
		}


        /// <summary>
        /// Register C function callback method with context
        /// </summary>
        /// <param name="pHandle">Returns application handle</param>
        /// <returns>
        /// ReturnCode.SUCCESS, LibraryNotInitialized, TooManyApplications, 
        /// NotEnoughMemory
        /// </returns>
		public static ReturnCode RegisterCallbackEx(out IntPtr pHandle,
													EventCallbackEx Callback, 
													IntPtr Context,
													uint MaxConn,
													uint RxBuffers,
													uint MaxBufferSize
												)
		{
			return RegisterCBEx(
							out pHandle, EventMode.StdCallbackEx, Callback, 
							Context, MaxConn, RxBuffers, MaxBufferSize
							);
		}


        /// <summary>
        /// Register C function callback method with signal
        /// </summary>
        /// <param name="pHandle">Returns application handle</param>
        /// <returns>
        /// ReturnCode.SUCCESS, LibraryNotInitialized, TooManyApplications, 
        /// NotEnoughMemory
        /// </returns>
		public static ReturnCode RegisterCallbackSignal(
													out IntPtr pHandle,
													EventCallbackSignal Callback, 
													IntPtr Context,
													uint MaxConn,
													uint RxBuffers,
													uint MaxBufferSize
												)
		{
			return RegisterCBSignal(
							out pHandle, EventMode.StdCallbackSignal, Callback, 
							Context, MaxConn, RxBuffers, MaxBufferSize							
							);
		}

        /// <summary>
        /// Register C function Windows Operating System Event
        /// </summary>
        /// <param name="pHandle">Returns application handle</param>
        /// <returns>
        /// ReturnCode.SUCCESS, LibraryNotInitialized, TooManyApplications, 
        /// NotEnoughMemory
        /// </returns>
		public static ReturnCode RegisterEvent(	out IntPtr pHandle,
												IntPtr EventObject, 
												uint MaxConn,
												uint RxBuffers,
												uint MaxBufferSize
											)
		{
			// The event overloads pass IntPtr.Zero as the context.
			return Register(out pHandle, EventMode.OSEvent, EventObject, 
							IntPtr.Zero, MaxConn, RxBuffers, MaxBufferSize	);
		}
		
        /// <summary>
        /// Register .NET function Windows Operating System Event
        /// </summary>
        /// <param name="pHandle">Returns application handle</param>
        /// <returns>
        /// ReturnCode.SUCCESS, LibraryNotInitialized, TooManyApplications, 
        /// NotEnoughMemory
        /// </returns>
		public static ReturnCode RegisterEvent(	out IntPtr pHandle,
                                                AutoResetEvent EventObject, 
												uint MaxConn,
												uint RxBuffers,
												uint MaxBufferSize
											)
		{
            if (EventObject == null)
                throw new ArgumentNullException("EventObject");

			// The wait handle's raw OS handle is passed on, so the AutoResetEvent must stay alive
			// and undisposed for as long as the registration is in use.
			return Register(out pHandle, EventMode.OSEvent, EventObject.Handle, 
							IntPtr.Zero, MaxConn, RxBuffers, MaxBufferSize);
		}


        /// <summary>
        /// Set a call property
        /// </summary>
		public static ReturnCode SetCallProperties(	IntPtr hCall, 
													CallPropertyType Type, 
													uint Value
												)
		{
            // The length passed is the size of the marshalled value, which is 4 bytes for a uint.
            return InternSetCallProperties(hCall, Type, ref Value, 
                            (uint) Marshal.SizeOf(typeof(uint)) );
		}


        /// <summary>
        /// Set a call property
        /// </summary>
		public static ReturnCode SetCallProperties(	IntPtr hCall, 
													CallPropertyType Type, 
													string Value
												)
		{
            if (Value == null)
                throw new ArgumentNullException("Value");

			// The length passed is the character count, not a byte count, and does not include a
			// terminator.
			return InternSetCallProperties(  hCall, Type, Value, 
                                             (uint) Value.Length );
		}


        /// <summary>
        /// Set a call property
        /// </summary>
		public static ReturnCode SetCallProperties(	IntPtr hCall, 
													CallPropertyType Type, 
													ref BinaryData Value
												)
		{
            // Both checks run before marshalling, so a null array or an nDataLength greater than
            // Data.Length never reaches the native side. An nDataLength equal to Data.Length is
            // allowed.
            if (Value.Data == null)
                throw new ArgumentNullException("Value.Data");

            if (Value.nDataLength > Value.Data.Length)
                throw new ArgumentException(
                                "Value.nDataLength must not be greater that Value.Data.length",
                                "Value.nDataLength");

			// The size passed is that of the BinaryData structure itself, not the length of its
			// payload.
			return InternSetCallProperties(hCall, Type, ref Value, 
                                (uint) Marshal.SizeOf(typeof(BinaryData)) );
		}


        /// <summary>
        /// Get a call property
        /// </summary>
		public static ReturnCode GetCallProperties(	IntPtr hCall, 
													CallPropertyType Type,
													out uint Value
												)
		{
			// The out value is set before the call so it is defined even if the native side does
			// not write it.
			Value = 0;

			return InternGetCallProperties(hCall, Type, out Value, 
                                (uint) Marshal.SizeOf(typeof(uint)) );
		}



        /// <summary>
        /// Send an announcement to the specified connection.
        /// </summary>
        /// <param name="hdCall">The call handle identifying the connection. </param>
        /// <returns>
        ///  ReturnCode.SUCCESS,				
        ///	 InvalidLine,
        ///	 InvalidConnection,
        ///	 InvalidMessageType,
        /// ResourceNotAvailable
        /// </returns>
        /// <remarks>Groups: CallControl|VoiceHandling|Speeching|Recording</remarks>
		public static ReturnCode SendVoiceEx( IntPtr hdCall,
											ArrayList Descriptors, 
											[MarshalAs(UnmanagedType.Bool)]
											   bool bContinuous, 
											uint MaxSeconds)
		{
			if (Descriptors == null)
				throw new ArgumentNullException("Descriptors");

			// create a hard copy of the descriptors
            int elementlength = Marshal.SizeOf(typeof(VoiceDescriptorMemory));
			// Every descriptor gets a slot the size of VoiceDescriptorMemory, whichever of the two
			// types it is. This holds only while VoiceDescriptorFile marshals to no more than that
			// size. An empty list gives a zero-length array and a count of 0.
			byte[] hardcopy = new Byte[Descriptors.Count * elementlength];
			// The buffer is pinned so its address stays fixed while the native call reads it. It
			// is freed in finally on every path.
			GCHandle pin = GCHandle.Alloc(hardcopy, GCHandleType.Pinned);
			int i = 0;
			try 
			{
				for(; i < Descriptors.Count; i++)
				{
                    // The type check runs before StructureToPtr, so a wrong element throws after
                    // the earlier slots were filled. Those slots are still destroyed in finally.
                    if (!(Descriptors[i] is VoiceDescriptorFile) &&
                        !(Descriptors[i] is VoiceDescriptorMemory))
						throw new ArgumentException(
							"Descriptors must be of type VoiceDescriptorFile or " +
							"VoiceDescriptorMemory", "Descriptors");

					// Slot i starts at elementlength * i bytes. Example: with a 16-byte element,
					// slot 2 starts at byte 32.
					IntPtr ptr = Marshal.UnsafeAddrOfPinnedArrayElement(
													hardcopy, elementlength * i);

					Marshal.StructureToPtr(Descriptors[i], ptr, false);
				}

				return SendVoiceEx(hdCall, (uint)Descriptors.Count, 
										pin.AddrOfPinnedObject(), 
										bContinuous, MaxSeconds);
			} 
			finally 
			{

				// Only the i slots that were written are destroyed, so a throw part-way never runs
				// DestroyStructure on unwritten memory. This frees any native memory, such as
				// marshalled strings, that StructureToPtr allocated.
				for(int j=0; j < i; j++)
				{
					IntPtr ptr = Marshal.UnsafeAddrOfPinnedArrayElement(
													hardcopy, elementlength * j);

					Marshal.DestroyStructure(ptr, Descriptors[j].GetType());
				}

				pin.Free();
			}
		}



		/// <summary>
        /// Enable the required tone detector resources for the specified call.
		/// </summary>
        /// <param name="hdCall">The call handle identifying the connection. </param>
		/// <param name="MaxInitialSilence">
		/// The maximum time between the connection establishment and the speaker detection.
		/// </param>
		/// <param name="MinSpeakerTime">
		/// Determines the minimum time interval between the speaker detection and the Answering 
		/// machine detection event.
		/// </param>
        /// <returns>
        ///  ReturnCode.SUCCESS,				
        ///	 InvalidLine,
        ///	 InvalidConnection,
        ///	 InvalidMessageType
        /// </returns>
        /// <remarks>Groups: CallControl|VoiceHandling|Connection Monitoring|Recording</remarks>
		public static ReturnCode EnableAnsweringMachineDetector(
										IntPtr hdCall, uint MaxInitialSilence, uint MinSpeakerTime
										)
		{
			// This overload fixes the final native argument at 500. The four-argument overload is
			// the only way to choose it.
			return EnableAnsweringMachineDetector(hdCall, MaxInitialSilence, MinSpeakerTime, 500);
		}



		/// <summary>
        /// Find a free tone generator and send the specified tone to the network.
		/// </summary>
        /// <param name="hdCall">The call handle identifying the connection. </param>
        /// <param name="Type">The type of custom tone</param>
        /// <param name="Recurrences">Number of times to repeat the tone</param>
        /// <param name="Definitions">
        /// A list of type <see cref="ToneDefinition"/> containing the tone 
        /// definitions.
        /// </param>
        /// <returns>
        ///  ReturnCode.SUCCESS,				
        ///	 InvalidLine,
        ///	 InvalidConnection,
        ///	 InvalidMessageType,
        ///	 InvalidParameter,
        /// ResourceNotAvailable
        /// </returns>
        /// <remarks>Groups: CallControl|VoiceHandling|Tone Handling</remarks>
		public static ReturnCode SpecifyCustomTone(	IntPtr hdCall, uint Type, 
													uint Recurrences, 
													ArrayList Definitions
												)
		{
			if (Definitions == null)
				throw new ArgumentNullException("Definitions");

			// create a hard copy
            int elementlength = Marshal.SizeOf(typeof(ToneDefinition));
			// Same pinned hard-copy layout as SendVoiceEx, one ToneDefinition-sized slot per
			// entry. Here the element types are not checked, so a non-ToneDefinition element fails
			// inside StructureToPtr.
			byte[] hardcopy = new Byte[Definitions.Count * elementlength];
			GCHandle pin = GCHandle.Alloc(hardcopy, GCHandleType.Pinned);
			int i = 0;
			try 
			{
				for(; i < Definitions.Count; i++)
				{
					IntPtr ptr = Marshal.UnsafeAddrOfPinnedArrayElement(
													hardcopy, elementlength * i);

					Marshal.StructureToPtr(Definitions[i], ptr, false);
				}

				return SpecifyCustomTone(hdCall, Type, Recurrences, 
											(uint)Definitions.Count, pin.AddrOfPinnedObject());
			}
			finally 
			{
				// Only the slots that StructureToPtr actually filled are destroyed, before the pin
				// is released.
				for(int j=0; j < i; j++)
				{
					IntPtr ptr = Marshal.UnsafeAddrOfPinnedArrayElement(
													hardcopy, elementlength * j);

					Marshal.DestroyStructure(ptr, Definitions[j].GetType());
				}

				pin.Free();
			}
		}



		/// <summary>
		/// Gets the value of the SIPHeader member
		/// </summary>
		/// <param name="hdCall">
        /// Specifies the call handle.
		/// </param>
		/// <param name="hMessage">
		/// Specifies the handle to the SIP message which contains the SIPHeader member. 
		/// To access the header of the SIP message currently processed, use the 
		/// following handle: DSAPI.INVALID_APP_CALL_HANDLE (=-1). This handle is used 
		/// to request the SIPHeader member for the SIP message relevant to the event. 
		/// </param>
		/// <param name="Name">
		/// Specifies name of the header member.
		/// </param>
		/// <param name="Buffer">
		/// Variable which receives the value of the SIPHeader member.
		/// </param>
		/// <param name="SizeNeeded">
		/// Variable which receives the required size of the value (e.g. to allocate a bigger buffer)
		/// only valid if return value is 'BufferTooSmall' 
		/// </param>
		/// <returns>
		/// see ReturnCode
		/// </returns>
        /// <remarks>Groups: CallControl</remarks>
		public static ReturnCode GetSIPHeader (	IntPtr hdCall, IntPtr hMessage, 
												string Name, StringBuilder Buffer, 
												out uint SizeNeeded
											  )
		{
			if (Name == null)
				throw new ArgumentNullException("Name");

			if (Buffer == null)
				throw new ArgumentNullException("Buffer");
			
			// Buffer.Capacity is passed as the buffer size. On BufferTooSmall, SizeNeeded gives
			// the capacity to retry with.
			return InternGetSIPHeader(hdCall, hMessage, Name, Buffer, 
										(uint)Buffer.Capacity, out SizeNeeded);

		}


        /// <summary>
        /// Retrieves the result of a previously executed speech recognition.
        /// </summary>
        /// <param name="hdCall">
		/// Specifies the call handle.
		/// </param>
        /// <param name="Buffer">
		/// Buffer which receives the RecognizedPattern.
		/// </param>
        /// <param name="Size">
		/// Size in bytes of the Buffer.
		/// </param>
        /// <param name="Confidence">
		/// Variable which receives the Confidence Level
		/// </param>
		/// <returns>
		/// see ReturnCode
		/// </returns>
        /// <remarks>Groups: CallControl|Speeching</remarks>
		public static ReturnCode GetSpeechRecognizerResult(
						IntPtr hdCall, StringBuilder Buffer, out uint Size, out uint Confidence
						)
		{
			if (Buffer == null)
				throw new ArgumentNullException("Buffer");

			// Capacity is loaded into Size before the call, so the native side receives the buffer
			// size through the same variable it then overwrites with the result length.
			Size = (uint)Buffer.Capacity;

			return InternGetSpeechRecognizerResult(hdCall, Buffer, out Size, out Confidence);
		}

        /// <summary>
        /// Retrieves the result of a previously executed speech recognition.
        /// </summary>
        /// <param name="hdCall">
		/// Specifies the call handle.
		/// </param>
        /// <param name="Type">
		/// Determines the type of detail information to be requested.
		/// </param>
        /// <param name="Buffer">
		/// Buffer which receives the Details
		/// </param>
        /// <param name="Size">
		/// Size in bytes of the Buffer.
		/// </param>
		/// <returns>
		/// see ReturnCode
		/// </returns>
        /// <remarks>Groups: CallControl|Speeching</remarks>
		public static ReturnCode GetSpeechRecognizerResultDetails(
							IntPtr hdCall, SpeechRecognizerResultType Type, 
							StringBuilder Buffer, out uint Size
						)
		{
			if (Buffer == null)
				throw new ArgumentNullException("Buffer");

			// As in GetSpeechRecognizerResult, Size carries the capacity in and the result length
			// out.
			Size = (uint)Buffer.Capacity;

			return InternGetSpeechRecognizerResultDetails(hdCall, Type, Buffer, out Size);
		}

		/// <summary>
		/// Monitors call time statistics.
		/// </summary>
		/// <param name="hdMonitor">
		/// Specifies the monitoring handle.
		/// </param>
		/// <param name="hCall">
		/// Specifies the call handle.
		/// </param>
		/// <param name="pPropertyValue">
		/// Variable to receive the requested property value
		/// </param>
        /// <remarks>Groups: Connection Monitoring</remarks>
		public static ReturnCode MonitorGetCallTimeStatistics(
						IntPtr hdMonitor, IntPtr hCall, ref CallTimeStatistics pPropertyValue
						)
		{
			// The property type is fixed to CallTimeStats, and the size passed is that of the
			// CallTimeStatistics structure.
			return InternMonitorGetCallProperties(hdMonitor, hCall, 
								CallPropertyType.CallTimeStats, 
								ref pPropertyValue, 
								(uint) Marshal.SizeOf(typeof(CallTimeStatistics))
							);
		}




		/// <summary>
		/// Convert a Diva API Time structure to a .NET DateTime structure
		/// </summary>
		/// <returns>The corresponding DateTime structure</returns>
		public static DateTime ToDateTime (DSAPI.Time t)
		{
			// DayOfWeek is ignored. Out-of-range fields make the DateTime constructor throw.
			return new DateTime(
					(int)t.wYear, (int)t.wMonth, (int)t.wDay, 
					(int)t.wHour, (int)t.wMinute, 
					(int)t.wSecond, (int)t.wMilliseconds);
		}


        /// <summary>
        /// Convert a .NET DateTime structure to a Diva API Time structure
        /// </summary>
        /// <returns>The corresponding Time structure</returns>
        public static DSAPI.Time ToDSAPITime(DateTime dt)
        {
            DSAPI.Time myTime;
            myTime.wYear   = (ushort) dt.Year;
            myTime.wMonth  = (ushort) dt.Month;
            // The DayOfWeek enum maps Sunday to 0 through Saturday to 6.
            myTime.wDayOfWeek = (ushort) dt.DayOfWeek;
            myTime.wDay    = (ushort) dt.Day;
            myTime.wHour   = (ushort) dt.Hour;
            myTime.wMinute = (ushort) dt.Minute;
            myTime.wSecond = (ushort) dt.Second;
            myTime.wMilliseconds = (ushort) dt.Millisecond;
            return myTime;
        }



		/// <summary>
		/// Diva API application handle for monitorings or also known as an invalid application call handle
		/// </summary>
		public readonly static IntPtr INVALID_APP_CALL_HANDLE	= new IntPtr(-1);



		/// <summary>
		/// Diva ISDN Short Message Service Level 1 support library API.
		/// </summary>
		public sealed partial class SMS1
		{

			/// <summary>
			/// The maximum number of messages which can be dispatched in a single call to
			///  TranslateAndDispatchMessage().
			/// </summary>			
			public const int MAX_NUMBER_OF_EVENTS          = 300;
			
			
			/// <summary>
			/// The number of Call Instances to create
			/// </summary>
			public const int MAX_NUMBER_OF_CALLS           = 480;


			/// <summary>
			/// The maximum length of the Destination and Originating Address Numbers 
			/// </summary>
			public const int MAX_ADDRESS_FIELD				= 20;


			/// <summary>
			/// The maximum length of the L3 message 
			/// </summary>
			public const int MAX_L3_PDU_SIZE				= 176;

			/// <summary>
			/// The maximum length of the L2 frame 
			/// </summary>
			public const int MAX_L2_FRAME_SIZE				= 179;
			
			/// <summary>
			/// The length of the user_data array (without TP-PID and TP-DCS)
			/// </summary>
			public const int MAX_DATA_LENGTH				= 184;


			/// <summary>
			///  SMS1 private contructor - prevent instanciation
			/// </summary>
			private SMS1 () { }


			/// <summary>
			/// This function must be called before the SMS Support Library is used on a DIVA line.
			/// The function initializes the specified DIVA line with respect to the SMS Support
			/// Library. The function should only be called once (at start up).
			/// </summary>
			/// <param name="parameters">The parameters structure must be initialized and passed as
			///  a pointer.</param>
			/// <returns>see SMS1.Error</returns>
			[DllImport("dssdk.dll", EntryPoint = "DivaSms1Start", CharSet = CharSet.Ansi)]
			public static extern SMS1.Error Start(ref SMS1.Parameters parameters);


			/// <summary>
			/// This function must be called before the DIVA server software terminates.
			/// (to free allocated resources, e.g. call instances)
			/// </summary>
			[DllImport("dssdk.dll", EntryPoint = "DivaSms1Stop", CharSet = CharSet.Ansi)]
			public static extern void  Stop();


			/// <summary>
			/// Informs the SMS Link SSL about a new (external) or terminated (internal) Call Instance.
			/// This function must be called by the Application each time an OUTGOING or TERMINATED call is
			/// initiated. Before starting SMS it must also be called for every incoming call that has already
			/// been established, but is not notified to the SMS application itself (AllCallsMode=0 is set)			
			/// </summary>
			/// <param name="hcall">API call handle of the connection</param>
			/// <param name="call_received">
			/// 1 when connection is triggered by Answer.Call or 
			/// 0 when connection triggered by MakeCall
			/// </param>
			/// <returns>see SMS1.Error</returns>
			[DllImport("dssdk.dll", EntryPoint = "DivaSms1NewCall", CharSet = CharSet.Ansi)]
			public static extern SMS1.Error NewCall(IntPtr hcall, [MarshalAs(UnmanagedType.Bool)] bool call_received);
		

			/// <summary>
			/// Deletes given call instance immediately (that is, without confirming anything to the
			/// network) and invalidates its API call handle. If after this invalidation there are no more
			/// instances of this connection, all the related memory is deallocated.
			/// </summary>
			/// <param name="hcall">API call handle of the connection. </param>
			/// <returns>see SMS1.Error</returns>
			[DllImport("dssdk.dll", EntryPoint = "DivaSms1DeleteCall", CharSet = CharSet.Ansi)]
			public static extern SMS1.Error DeleteCall(IntPtr hcall);
		

			/// <summary>
			/// Previously received L3 messages must be released with this function after the message
			/// has been processed by the end user of the DiVA SMS Support Library.
			/// </summary>
			/// <param name="hCall">The call handle for this buffer.</param>
			/// <param name="app_message">Buffer pointer returned by TranslateAndDispatchMessage().</param>
			/// <returns>see SMS1.Error</returns>
			[DllImport("dssdk.dll", EntryPoint = "DivaSms1ReleaseMsgReceived", CharSet = CharSet.Ansi)]
			public static extern SMS1.Error ReleaseMsgReceived(IntPtr hCall, IntPtr app_message);


			/// <summary>
			/// Passes a SUBMIT message to the SMS Support Library
			/// </summary>
			[DllImport("dssdk.dll", EntryPoint = "DivaSms1SendMsgToL3", CharSet = CharSet.Ansi)]
			private static extern SMS1.Error SendMsgToL3(IntPtr hCall, [In] SMS1.SubmitMsg message);

			/// <summary>
			/// Passes a DELIVER message to the SMS Support Library
			/// </summary>
			[DllImport("dssdk.dll", EntryPoint = "DivaSms1SendMsgToL3", CharSet = CharSet.Ansi)]
			private static extern SMS1.Error SendMsgToL3(IntPtr hCall, [In] SMS1.DeliverMsg message);

			/// <summary>
			/// Passes a COMMAND message to the SMS Support Library
			/// </summary>
			[DllImport("dssdk.dll", EntryPoint = "DivaSms1SendMsgToL3", CharSet = CharSet.Ansi)]
			private static extern SMS1.Error SendMsgToL3(IntPtr hCall, [In] SMS1.CommandMsg message);

			/// <summary>
			/// Passes a STATUS REPORT message to the SMS Support Library
			/// </summary>
			[DllImport("dssdk.dll", EntryPoint = "DivaSms1SendMsgToL3", CharSet = CharSet.Ansi)]
			private static extern SMS1.Error SendMsgToL3(IntPtr hCall, [In] SMS1.StatRepMsg message);

			/// <summary>
			/// Passes a REPORT message to the SMS Support Library
			/// </summary>
			[DllImport("dssdk.dll", EntryPoint = "DivaSms1SendMsgToL3", CharSet = CharSet.Ansi)]
			private static extern SMS1.Error SendMsgToL3(IntPtr hCall, [In] SMS1.ReportMsg message);

			/// <summary>
			/// Passes a message consisting of the message type only to the SMS Support Library
			/// </summary>
			[DllImport("dssdk.dll", EntryPoint = "DivaSms1SendMsgToL3", CharSet = CharSet.Ansi)]
			private static extern SMS1.Error SendMsgToL3(IntPtr hCall, [In] ref SMS1.AppMsgType pMessage);

			/// <summary>
			/// Handles all SMS messages from DIVA API. The resulting callbacks are passed back 
			/// through an instance of MessageHandler.
			/// </summary>
			/// <param name="message">A DIVA API message</param>
			/// <param name="handler">MessageHandler instance receiving the callbacks</param>
			public static void TranslateAndDispatchMessage(IntPtr message, SMS1.MessageHandler handler)
			{													
				// Both arguments are checked before the native memory is read, so a null message
				// pointer never reaches Marshal.ReadInt32.
				if (message == IntPtr.Zero)
					throw new ArgumentNullException();

				if (handler == null)
					throw new ArgumentNullException();
				
				// msg_type is the first member of all SMS Support messages
				uint msgType = (uint)Marshal.ReadInt32(message);

				// is it an SMS Support message?
				if (!Enum.IsDefined(typeof(SMS1.AppMsgType), msgType))
					throw new ArgumentException();

				// Message types that are defined but have no case here, such as those sent by this
				// wrapper, fall through without any callback.
				switch((SMS1.AppMsgType)msgType) 
				{

					case SMS1.AppMsgType.SMS_IND:
					{

						// the application message is xxx.msg
						// the pdu is at offset 4*2

						IntPtr pdu = new IntPtr(message.ToInt64()+8);

						// xxx.pdu_type is at offset 4 and length is 4 bytes

						uint pduType = (uint)Marshal.ReadInt32(new IntPtr(message.ToInt64()+4));

						// Each PDU type is copied into a managed object by PtrToStructure before
						// the handler runs, so the handler never holds a reference into the native
						// buffer.
						switch((SMS1.PDUType)pduType)
						{
							case SMS1.PDUType.COMMAND:
							{
								object myPDU =  Marshal.PtrToStructure(pdu, typeof(SMS1.RXCommandPDU));		
								handler.OnCommand(((SMS1.RXCommandPDU)myPDU));
								break;
							}
							case SMS1.PDUType.SUBMIT:
							{							
								object myPDU =  Marshal.PtrToStructure(pdu, typeof(SMS1.RXSubmitPDU));
								handler.OnSubmit(((SMS1.RXSubmitPDU)myPDU));
								break;
							}
							case SMS1.PDUType.DELIVER:
							{							
								object myPDU =  Marshal.PtrToStructure(pdu, typeof(SMS1.RXDeliverPDU));
								handler.OnDeliver(((SMS1.RXDeliverPDU)myPDU));
								break;
							}
							case SMS1.PDUType.POS_SUBMIT_REP:
							{							
								object myPDU =  Marshal.PtrToStructure(pdu, typeof(SMS1.RXReportPDU));
								handler.OnSubmitReport(((SMS1.RXReportPDU)myPDU), true);
								break;
							}
							case SMS1.PDUType.NEG_SUBMIT_REP:
							{							
								object myPDU =  Marshal.PtrToStructure(pdu, typeof(SMS1.RXReportPDU));
								handler.OnSubmitReport(((SMS1.RXReportPDU)myPDU), false);
								break;
							}
							case SMS1.PDUType.POS_DELIVER_REP:
							{							
								object myPDU =  Marshal.PtrToStructure(pdu, typeof(SMS1.RXReportPDU));
								handler.OnDeliverReport(((SMS1.RXReportPDU)myPDU), true);
								break;
							}
							case SMS1.PDUType.NEG_DELIVER_REP:
							{							
								object myPDU =  Marshal.PtrToStructure(pdu, typeof(SMS1.RXReportPDU));
								handler.OnDeliverReport(((SMS1.RXReportPDU)myPDU), false);
								break;
							}							
							case SMS1.PDUType.STATUS_REPORT:
							{							
								object myPDU =  Marshal.PtrToStructure(pdu, typeof(SMS1.RXStatRepPDU));
								handler.OnStatusReport(((SMS1.RXStatRepPDU)myPDU));
								break;
							}

							// NOT_USED carries no PDU and is ignored without calling the handler.
							// Any pdu_type outside the listed cases throws.
							case SMS1.PDUType.NOT_USED:
							{
								return;
							}
						
							default:
								throw new ArgumentException();
						}

						break;
					}
					case SMS1.AppMsgType.CM_REL_IND:
					{						
						handler.OnReleaseInd();
						break;
					}
					case SMS1.AppMsgType.SMS_REJ:
					{
						
						// tl_dataRejCause is at offset 320
						uint cause = (uint)Marshal.ReadInt32(new IntPtr(message.ToInt64()+320));

						// An undefined cause value throws instead of reaching the handler as an
						// unnamed enum value.
						if (!Enum.IsDefined(typeof(SMS1.TLDataRejCause), cause))
							throw new ArgumentException();
						
						handler.OnRejected((SMS1.TLDataRejCause)cause);
						break;
					}
					case SMS1.AppMsgType.DL_ERROR:
					{					
						// the reject cause is at offset 320
						uint cause = (uint)Marshal.ReadInt32(new IntPtr(message.ToInt64()+320));
						
						if (!Enum.IsDefined(typeof(SMS1.TLDataRejCause), cause))
							throw new ArgumentException();
						
						
						handler.OnDataLinkError((SMS1.TLDataRejCause)cause);
						break;
					}
				}
						
			}
					
			/// <summary>
			/// This function is used for TL session establishment. It must be the first function call after call setup for SMS.
			/// The DIVA server software acknowledges this by sending a CP_ACK_IND message. If no response is received within 
			/// 1 second after the TL_EST_IND message from the ISDN network layer, a DL_REL should be triggered afterwards.
			/// </summary>
			/// <param name="hCall">API call handle of the connection</param>			
			public static SMS1.Error LinkEstablish(IntPtr hCall)
			{
				// Session setup and release send only the four-byte message type, passed by
				// reference, with no PDU attached.
				SMS1.AppMsgType msgType = SMS1.AppMsgType.TL_EST_IND;
				return SendMsgToL3(hCall, ref msgType);
			}
		

			/// <summary>
			/// The release of the TL session can be repeated, requested by the DIVA server software, by the network or the user.
			/// After importing the indications TL_EST_IND (see also 4.5 Link Establishment) and CM_REL_IND the library and the DIVA 
			/// server software are able to store SMS items and transmit them over the open link at the same time. An existing TL 
			/// session is closed, usually by the network or the library, using this command within 1 second after a CM_REL_IND from 
			/// the ISDN network layer.
			/// </summary>
			/// <param name="hCall">API call handle of the connection</param>			
			public static SMS1.Error LinkRelease(IntPtr hCall)
			{
				SMS1.AppMsgType msgType = SMS1.AppMsgType.TL_SMS_REL;
				return SendMsgToL3(hCall, ref msgType);
			}

			/// <summary>
			/// This function is used to send a SUBMIT PDU to the DIVA server software. A valid TL session must already be established. 
			/// All PDU fields must be fully complying with 3GPP TS 23.040. Data liable according to 3GPP TS 44.012 is stored in a 
			/// CP_DATA_REQ frame by the SMS Support Library. The link layer must be activated.
			/// </summary>
			/// <param name="hCall">API call handle of the connection</param>
			/// <param name="PDU">A SMS SUBMIT PDU</param>
			public static SMS1.Error SendSubmitPDU(IntPtr hCall, SMS1.TXSubmitPDU PDU)
			{				
				// The wrapper object sets MsgType to TL_SMS_IND and PduType to SUBMIT, so callers
				// pass only the PDU. The fixed Size of 324 pads the marshalled block to the length
				// the native side expects.
				return SendMsgToL3(hCall, new SMS1.SubmitMsg(PDU));
			}
			
			/// <summary>
			/// This function is used to send a DELIVER PDU to the DIVA server software. A valid TL session must already be established. 
			/// All PDU fields must be fully complying with 3GPP TS 23.040. Data liable according to 3GPP TS44.012 is stored in a 
			/// CP_DATA_REQ frame by the SMS Support Library. The link layer must be activated.
			/// </summary>
			/// <param name="hCall">API call handle of the connection</param>
			/// <param name="PDU">A DELIVER PDU</param>
			public static SMS1.Error SendDeliverPDU(IntPtr hCall, SMS1.TXDeliverPDU PDU)
			{				
				return SendMsgToL3(hCall, new SMS1.DeliverMsg(PDU));
			}
		

			/// <summary>
			/// This function is used to send a COMMAND PDU to the DIVA server software. A valid TL session must already be established. 
			/// All PDU fields must be fully complying with 3GPP TS 23.040. Data liable according to 3GPP TS 44.012 is stored in a 
			/// CP_DATA_REQ frame by the SMS Support Library. The link layer must be activated.
			/// </summary>
			/// <param name="hCall">API call handle of the connection</param>
			/// <param name="PDU">A COMMAND PDU</param>
			public static SMS1.Error SendCommandPDU(IntPtr hCall, SMS1.TXCommandPDU PDU)
			{				
				return SendMsgToL3(hCall, new SMS1.CommandMsg(PDU));
			}
		

			/// <summary>
			/// This function is used to send a STATUS REPORT PDU to the DIVA server software. A valid TL session must already be 
			/// established. All PDU fields must be fully complying with 3GPP TS 23.040. Data liable according to 3GPP TS 44.012 is 
			/// stored in a CP_DATA_REQ frame by the library. The link layer must be activated.
			/// </summary>
			/// <param name="hCall">API call handle of the connection</param>
			/// <param name="PDU">A STATUS REPORT PDU</param>
			public static SMS1.Error SendStatRepPDU(IntPtr hCall, SMS1.TXStatRepPDU PDU)
			{				
				// StatRepMsg is constructed here from the PDU, so its MsgType and PduType are set
				// by a constructor that lies outside this class body.
				return SendMsgToL3(hCall, new SMS1.StatRepMsg(PDU));
			}
		

			/// <summary>
			/// This function is used to send a SUBMIT REPORT PDU to the DIVA server software. A valid TL session must already be 
			/// established. All PDU fields must be fully complying with 3GPP TS 23.040. Data liable according to 3GPP TS 44.012 is 
			/// stored in a CP_DATA_REQ frame by the SMS Support Library. The link layer must be activated.
			/// </summary>
			/// <param name="hCall">API call handle of the connection</param>
			/// <param name="PDU">The SUBMIT REPORT PDU</param>
			/// <param name="success">Set to true if a RP-ACK response is to be sent, false for RP-ERROR</param>
			public static SMS1.Error SendSubmitReportPDU(IntPtr hCall, SMS1.TXReportPDU PDU, bool success)
			{				
				// The success flag selects the positive or negative report PDU type, which governs
				// whether an RP-ACK or RP-ERROR is sent.
				return SendMsgToL3(hCall, new SMS1.ReportMsg(success?SMS1.PDUType.POS_SUBMIT_REP:SMS1.PDUType.NEG_SUBMIT_REP, PDU));
			}
		

			/// <summary>
			/// This function is used to send a DELIVER REPORT PDU to the DIVA server software. A valid TL session must already be 
			/// established. All PDU fields must be fully complying with 3GPP TS 23.040. Data liable according to 3GPP TS 44.012 is 
			/// stored in a CP_DATA_REQ frame by the SMS Support Library. The link layer must be activated.
			/// </summary>
			/// <param name="hCall">API call handle of the connection</param>
			/// <param name="PDU">The DELIVER REPORT PDU (outgoing)</param>
			/// <param name="success">Set to true if RP_ACK response is to be sent, false for RP_ERROR</param>
			public static SMS1.Error SendDeliverReportPDU(IntPtr hCall, SMS1.TXReportPDU PDU, bool success)
			{				
				// The same positive or negative choice as SendSubmitReportPDU, using the
				// deliver-report PDU types.
				return SendMsgToL3(hCall, new SMS1.ReportMsg(success?SMS1.PDUType.POS_DELIVER_REP:SMS1.PDUType.NEG_DELIVER_REP, PDU));
			}



			/// <summary>
			/// Retrieves the current local time from the SMS Support Library.
			/// </summary>
			/// <param name="local_time">The application supplied structure to hold the current time</param>
			[DllImport("dssdk.dll", EntryPoint = "DivaSms1GetLocalTime", CharSet = CharSet.Ansi)]
			public static extern void GetLocalTime(out SMS1.Time local_time);
				
			/// <summary>
			/// The Time structure used for all timestamps
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack = 4)]
			public struct Time
			{
				/// <summary>
				/// Year (truncated into 0 to 99 range)
				/// </summary>
				public byte year;

				/// <summary>
				/// 1-12
				/// </summary>
				public byte month;

				/// <summary>
				/// 1-31
				/// </summary>
				public byte day;

				/// <summary>
				/// 0-23
				/// </summary>
				public byte hour;

				/// <summary>
				/// 0-59
				/// </summary>
				public byte minute;

				/// <summary>
				/// 0-59
				/// </summary>
				public byte second;

				/// <summary>
				/// Offset in minutes from UTC
				/// </summary>
				public int gmt_offset;

				/// <summary>
				/// Converts this structure to a DateTime object and performs a conversion to UTC at the same time
				/// according to the GMT offset value
				/// </summary>
				/// <returns>The corresponding DateTime object in UTC</returns>
				public DateTime ToUniversalTime()
				{
					// Expands the two-digit year to the century nearest the current year, so a
					// year more than 90 away from the current two-digit year is moved one century.
					// Example: in 2003 (this_year_in_century 3) a stored year of 99 gives 1999 because 99
					// > 3+90; a stored year of 5 gives 2005.
					int this_year = DateTime.Now.Year;
					int this_year_in_century = this_year%100;
					int year = this_year-this_year_in_century+this.year;
					if (this.year>this_year_in_century+90)
						year-=100;
					else if (this_year_in_century>this.year+90)
						year+=100;

					// Subtracting gmt_offset turns the local stamp into UTC. Example: 12:00 with
					// gmt_offset 60 gives 11:00 UTC. The DateTime constructor throws on an
					// out-of-range month, day, hour, minute or second in the structure.
					return new DateTime(year, this.month, this.day, this.hour, this.minute, this.second)
						+ new TimeSpan(0, -this.gmt_offset, 0);
				}

				/// <summary>
				/// Converts this structure to a DateTime object and performs a conversion to local time
				/// according to the GMT offset value
				/// </summary>
				/// <returns>The corresponding DateTime object in local time</returns>
				public DateTime ToLocalTime()
				{
					// The intermediate value carries DateTimeKind.Unspecified, so
					// DateTime.ToLocalTime treats it as UTC and shifts it by the machine's zone.
					return ToUniversalTime().ToLocalTime();
				}
			}

			/// <summary>
			/// Structure to define what data to send with SendSubmitPDU, must be contained in a 
			/// MaxB-£8bit-text frame
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack = 4)]
			public class TXSubmitPDU
			{
				/// <summary>
				/// Option to reject duplicate messages
				/// </summary>
				public bool reject_duplicates;
				
				/// <summary>
				/// Indicates whether a TPDU of mine can be replied to
				/// </summary>
				public bool reply_path;
				
				/// <summary>
				/// Normally false
				/// </summary>
				public bool status_report_request;

				/// <summary>
				/// For use with Delivery Report
				/// </summary>
				public byte message_reference;

				/// <summary>
				/// Destination address
				/// </summary>
				public DSAPI.SMS1.Address destination_address;

				/// <summary>
				/// Format of the data under the user_data field
				/// </summary>
				public DSAPI.SMS1.PID protocol_identifier;

				/// <summary>
				/// If present, Coding Group Bit must be set to 00 and they must
				/// correpsond to the message class if present
				/// </summary>
				public DSAPI.SMS1.TX_DCS tx_dcs;

				/// <summary>
				/// Validity Period is optional, must be fully contained in this SMS
				/// </summary>
				public DSAPI.SMS1.ValidityPeriod validity_period;

				/// <summary>
				/// Actual user data, can be any length, not just 184 characters (rest becomes TP-UD-Headers),
				/// but must in this case be fully contained in this TPDU
				/// </summary>
				public DSAPI.SMS1.UserData user_data;

			}


			/// <summary>
			/// Structure to define what data to send with SendDeliverPDU. This option cannot be used to send 
			/// class-2 messages.
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack = 4)]
			public class TXDeliverPDU
			{
				/// <summary>
				/// Indicates whether there is another TPDU to send immediately
				/// </summary>
				public bool more_messages_to_send;

				/// <summary>
				/// Indicates whether a TPDU of mine can be replied to
				/// </summary>
				public bool reply_path;
				
				/// <summary>
				/// Normally false
				/// </summary>
				public bool status_report_indication;

				/// <summary>
				/// Originating address
				/// </summary>
				public DSAPI.SMS1.Address originating_address;

				/// <summary>
				/// Format of the data under the user_data field
				/// </summary>
				public DSAPI.SMS1.PID protocol_identifier;
				
				/// <summary>
				/// If present, Coding Group Bit must be set to 00 and they must
				/// correpsond to the message class if present
				/// </summary>
				public DSAPI.SMS1.TX_DCS tx_dcs;
				
				/// <summary>
				/// Service Center Time in UTC
				/// </summary>
				public DSAPI.SMS1.Time service_centre_time_stamp;
				
				/// <summary>
				/// Actual user data, can be any length, not just 184 characters (rest becomes TP-UD-Headers),
				/// but must in this case be fully contained in this TPDU
				/// </summary>
				public DSAPI.SMS1.UserData user_data;
			}


			/// <summary>
			/// Structure to define what data to send with SendCommandPDU
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack = 4)]
			public class TXCommandPDU
			{			
				/// <summary>
				/// Normally false
				/// </summary>
				public bool status_report_request;
				
				/// <summary>
				/// Not used by network yet
				/// </summary>
				public byte message_reference;
				
				/// <summary>
				/// Format of the data under the user_data field
				/// </summary>
				public DSAPI.SMS1.PID protocol_identifier;
				
				/// <summary>
				/// E.g., retrieve message
				/// </summary>
				public DSAPI.SMS1.CommandType command_type;
				
				/// <summary>
				/// Message number found in the control-message
				/// </summary>
				public byte message_number;
				
				/// <summary>
				/// Destination address of this command
				/// </summary>
				public DSAPI.SMS1.Address destination_address;
				
				/// <summary>
				/// This payload contains the OP code in the first byte
				/// </summary>
				public DSAPI.SMS1.UserData user_data;
			}


			/// <summary>
			/// Structure to define what data to send with SendStatRepPDU
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack = 4)]
			public class TXStatRepPDU
			{
			
				/// <summary>
				/// Indicates whether there is another TPDU to send immediately
				/// </summary>
				public bool more_messages_to_send;
				
				/// <summary>
				/// Indicates the type of TPDU this StatusReport is for
				/// </summary>
				public DSAPI.SMS1.SRQ status_report_qualifier;
				
				/// <summary>
				/// Part of reference to original SMS
				/// </summary>
				public byte message_reference;
				
				/// <summary>
				/// Part of reference to original SMS
				/// </summary>
				public DSAPI.SMS1.Address recipient_address;
				
				/// <summary>
				/// UTC time from SMS-SUBMIT.Deliver, SMS-COMMAND or SMS-DELIVER
				/// </summary>
				public DSAPI.SMS1.Time service_centre_time_stamp;
				
				/// <summary>
				/// Time message leaves SMSC, UTC
				/// </summary>
				public DSAPI.SMS1.Time discharge_time;
				
				/// <summary>
				/// Nature of last attempt
				/// </summary>
				public DSAPI.SMS1.Status status;
				
				/// <summary>
				/// True if pid field is valid
				/// </summary>
				public bool use_protocol_identifier;
				
				/// <summary>
				/// If SRQ = Deliver then this field has value from 
				/// Deliver.Pid field, otherwise 0
				/// </summary>
				public DSAPI.SMS1.PID protocol_identifier;
				
				/// <summary>
				/// True if not using default 8-bit
				/// </summary>
				public bool use_data_coding_scheme;
				
				/// <summary>
				/// If SRQ = Deliver then this field has value from 
				/// Deliver.DCS field, otherwise 0
				/// </summary>
				public DSAPI.SMS1.TX_DCS tx_dcs;
				
				/// <summary>
				/// Even though user_data is sent in the original SMS which this status report is for,
				/// if that data was sent with a Delivery, i.e. there was no Delivery Report, then
				/// the diagnostics sent in user_data will appear here again
				/// </summary>
				public DSAPI.SMS1.UserData user_data;
			}

			
			/// <summary>
			/// Structure to define what data to send with SendSubmitReportPDU or 
			/// SendDeliverReportPDU. 
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack = 4)]
			public class TXReportPDU
			{
			
				/// <summary>
				/// Only in negative report
				/// </summary>
				public DSAPI.SMS1.FailureCause failure_cause;
				
				/// <summary>
				/// Valid for SUBMIT_REPORT in report from network
				/// to terminal
				/// </summary>
				public DSAPI.SMS1.Time service_centre_time_stamp;

				/// <summary>
				/// True if pid field is valid
				/// </summary>
				public bool use_protocol_identifier;
				
				/// <summary>
				/// Defines content of user-data
				/// </summary>
				public DSAPI.SMS1.PID protocol_identifier;
				
				/// <summary>
				/// True if not using default 8-bit
				/// </summary>
				public bool use_data_coding_scheme;
				
				/// <summary>
				/// User data byte
				/// </summary>
				public DSAPI.SMS1.TX_DCS tx_dcs;
				
				/// <summary>
				/// Can have UserData inside this tpdu
				/// </summary>
				public DSAPI.SMS1.UserData user_data;
			}


			/// <summary>
			/// Structure used internally in the DSAPI for SMS messages to be sent
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Size=324, Pack = 4)]
			private class SubmitMsg
			{
                /// <summary>
				/// SMS message type
				/// </summary>
				public AppMsgType MsgType;
			
				/// <summary>
				/// SMS message sub-type
				/// </summary>
				public PDUType PduType;
				
				/// <summary>
				/// A SMS PDU structure
				/// </summary>
				[MarshalAs(UnmanagedType.Struct)]
				public TXSubmitPDU PDU;

                /// <summary>
                /// Constructor for SMS messages
                /// </summary>
                public SubmitMsg(TXSubmitPDU pdu)
                {
                    // Outgoing messages are tagged TL_SMS_IND with the PDU subtype set in the
                    // constructor. The fixed 324-byte size pads each message to the common length.
                    MsgType = AppMsgType.TL_SMS_IND;
                    PduType = PDUType.SUBMIT;
                    PDU = pdu;
                }
			}

			/// <summary>
			/// Structure used internally in the DSAPI for SMS messages to be sent
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Size=324, Pack = 4)]
			private class DeliverMsg
			{
                /// <summary>
				/// SMS message type
				/// </summary>
				public AppMsgType MsgType;
			
				/// <summary>
				/// SMS message sub-type
				/// </summary>
				public PDUType PduType;
				
				/// <summary>
				/// A SMS PDU structure
				/// </summary>
				[MarshalAs(UnmanagedType.Struct)]
				public TXDeliverPDU PDU;
                
				/// <summary>
                /// Constructor for SMS messages
                /// </summary>
                public DeliverMsg(TXDeliverPDU pdu)
                {
                    MsgType = AppMsgType.TL_SMS_IND;
                    PduType = PDUType.DELIVER;
                    PDU = pdu;
                }
			}

			/// <summary>
			/// Structure used internally in the DSAPI for SMS messages to be sent
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Size=324, Pack = 4)]
			private class CommandMsg
			{
                /// <summary>
				/// SMS message type
				/// </summary>
				public AppMsgType MsgType;
			
				/// <summary>
				/// SMS message sub-type
				/// </summary>
				public PDUType PduType;
				
				/// <summary>
				/// A SMS PDU structure
				/// </summary>
				[MarshalAs(UnmanagedType.Struct)]
				public TXCommandPDU PDU;

                /// <summary>
                /// Constructor for SMS messages
                /// </summary>
                public CommandMsg(TXCommandPDU pdu)
                {
                    MsgType = AppMsgType.TL_SMS_IND;
                    PduType = PDUType.COMMAND;
                    PDU = pdu;
                }
			}


			/// <summary>
			/// Structure used internally in the DSAPI for SMS messages to be sent
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Size=324, Pack = 4)]
			private partial class StatRepMsg
			{
                /// <summary>
				/// SMS message type
				/// </summary>
				public AppMsgType MsgType;
			
				/// <summary>
				/// SMS message sub-type
				/// </summary>
				public PDUType PduType;
				
				/// <summary>
				/// A SMS PDU structure
				/// </summary>
				[MarshalAs(UnmanagedType.Struct)]
				public TXStatRepPDU PDU;
			}

			/// <summary>
			/// This structure is obtained from an RXCommandPDU
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack = 4)]
			public class RXCommandPDU
			{
				/// <summary>
				/// No error => no error flag!
				/// </summary>
				public SMS1.Error error;

				/// <summary>
				/// The fields keep the sequential order of the native receive layout that
				/// PtrToStructure reads, so they must not be reordered.
				/// </summary>
				public bool status_report_request;
				public byte message_reference;
				public DSAPI.SMS1.PID protocol_identifier;
				public DSAPI.SMS1.CommandType command_type;
				public byte message_number;
				public DSAPI.SMS1.Address destination_address;
				public DSAPI.SMS1.UserData user_data;
			}

			/// <summary>
			/// This structure is obtained from an RXReportPDU
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack = 4)]
			public class RXReportPDU
			{
				/// <summary>
				/// No error => no error flag!
				/// </summary>
				public SMS1.Error error;

				/// <summary>
				/// Field order here sets the layout that PtrToStructure reads, so it must not be
				/// reordered.
				/// </summary>
				public DSAPI.SMS1.FailureCause failure_cause;
				public DSAPI.SMS1.Time service_centre_time_stamp;
				public bool pid_received;
				public DSAPI.SMS1.PID protocol_identifier;
				public bool dcs_received;
				public DSAPI.SMS1.DecodedDCS decoded_dcs;
				public byte raw_dcs;
				public DSAPI.SMS1.UserData user_data;
			}

		
			/// <summary>
			/// This structure is obtained from an RXStatusReportPDU
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack = 4)]
			public class RXStatRepPDU
			{
				/// <summary>
				/// No error => no error flag!
				/// </summary>
				public SMS1.Error error;

				/// <summary>
				/// Field order here sets the layout that PtrToStructure reads, so it must not be
				/// reordered.
				/// </summary>
				public bool more_messages_to_send;
				public DSAPI.SMS1.SRQ status_report_qualifier;
				public byte message_reference;
				public DSAPI.SMS1.Address recipient_address;
				public DSAPI.SMS1.Time service_centre_time_stamp;
				public DSAPI.SMS1.Time discharge_time;
				public DSAPI.SMS1.Status status;
				public bool pid_received;
				public DSAPI.SMS1.PID protocol_identifier;
				public bool dcs_received;
				public DSAPI.SMS1.DecodedDCS decoded_dcs;
				public byte raw_dcs;
				
				/// <summary>
				/// Unlikely to be received
				/// </summary>
				public DSAPI.SMS1.UserData user_data;
			}
		
			/// <summary>
			/// This structure is obtained from an RXDeliverPDU
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack = 4)]
			public class RXDeliverPDU
			{
				/// <summary>
				/// No error => no error flag!
				/// </summary>
				public SMS1.Error error;
				
				/// <summary>
				/// Field order here sets the layout that PtrToStructure reads, so it must not be
				/// reordered.
				/// </summary>
				public bool more_messages_to_send;
				public bool reply_path;
				public bool status_report_indication;
				public DSAPI.SMS1.Address originating_address;
				public DSAPI.SMS1.PID protocol_identifier;
				public DSAPI.SMS1.DecodedDCS decoded_dcs;
				public byte raw_dcs;
				public DSAPI.SMS1.Time service_centre_time_stamp;
				public DSAPI.SMS1.UserData user_data;
			}
		
			/// <summary>
			/// This structure is obtained from an RXSubmitPDU
			/// </summary>
			[StructLayout(LayoutKind.Sequential, Pack = 4)]
			public class RXSubmitPDU
			{
				/// <summary>
				/// No error => no error flag!
				/// </summary>
				public SMS1.Error error;

				/// <summary>
				/// Here the time stamp comes before the flags, unlike the other receive structures.
				/// The order must match the native layout.
				/// </summary>
				public DSAPI.SMS1.Time service_centre_time_stamp;				
				public bool reject_duplicates;
				public bool reply_path;
				public bool status_report_request;
				public byte message_reference;
				public DSAPI.SMS1.Address destination_address;
				public DSAPI.SMS1.PID protocol_identifier;
				public DSAPI.SMS1.DecodedDCS decoded_dcs;
				public byte raw_dcs;
				public DSAPI.SMS1.ValidityPeriod validity_period;
				public DSAPI.SMS1.UserData user_data;
			}
		}
	}

}
