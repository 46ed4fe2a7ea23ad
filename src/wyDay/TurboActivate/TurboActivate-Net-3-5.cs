namespace wyDay.TurboActivate
{
    /// <summary>
    /// Thrown by IsProductGenuine, ActivateTrialExtension, or ExtendTrial when a trial extension has already been used
    /// </summary>
    public class TrialExtUsedException : TurboActivateException
    {
        /// <summary>
        /// Create a new TrialExtUsedException
        /// </summary>
        public TrialExtUsedException() : base("The trial extension has already been used.")
        {

        }
    }

    /// <summary>
    /// Thrown by IsProductGenuine, ActivateTrialExtension, or ExtendTrial when a the trial extension has expired
    /// </summary>
    public class TrialExtExpiredException : TurboActivateException
    {
        /// <summary>
        /// Create a new TrialExtExpiredException
        /// </summary>
        public TrialExtExpiredException() : base("The trial extension has expired.")
        {

        }
    }

	/// <summary>
	/// Thrown by any function when a product key intended for TurboFloat is passed in
	/// </summary>
	public class TurboFloatKeyException : TurboActivateException
	{
		/// <summary>
		/// Create a new TurboFloatKeyException
		/// </summary>
		public TurboFloatKeyException() : base("The product key used is for TurboFloat, not TurboActivate.")
		{

		}
	}
}
