namespace VELSANIA.Core.Error
{
    /// <summary>
    /// For extradata in the ErrorData in the response payload, 
    /// </summary>
	public class ErrorExtraData
	{		
		/// <summary>
		/// Internal Error Code
		/// restricted, cannot be empty
		/// </summary>
		/// <value>The code.</value>
		public int Code {
			get; set;
		}
		
		/// <summary>
		/// The type.
		/// restricted, Enum type, [Error | Warning | Info] and cannot be empty
		/// </summary>
		/// <value>The type.</value>
		public ErrorType Type {
			get; set;
		}

		/// <summary>
		/// Error message
		/// restricted, cannot be empty
		/// </summary>
		/// <value>The message.</value>
		public string Message {
			get; set;
		}
		
		/// <summary>
		/// property name that trigger the Data Validation error 
		/// for internal retrieval (not validation) , the value of this should be ".".
		/// restricted, cannot be empty
		/// </summary>
		/// <value>The origin.</value>
		public string Origin {
			get; set;
		}

		/// <summary>
		/// Gets or sets the object id.
		/// not restricted, can be empty
		/// </summary>
		/// <value>The object id.</value>
		public string ObjectId {
			// ObjectId and KeyInfo may be null; ToString then prints them as empty.
			get; set;
		}	

		/// <summary>
		/// Gets or sets the key info.
		/// not restricted, can be empty
		/// </summary>
		/// <value>The key info.</value>
		public string KeyInfo {
			get; set;
		}

        /// <summary>
        /// string.Format prints null strings as empty, so unset fields show as "Message=," and the
        /// like. Code and Type always print a value.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[ErrorExtraData: Code={0}, Type={1}, Message={2}, Origin={3}, ObjectId={4}, KeyInfo={5}]",
                                 Code, Type, Message, Origin, ObjectId, KeyInfo);
        }

}
}
