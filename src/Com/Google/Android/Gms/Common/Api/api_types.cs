namespace Com.Google.Android.Gms.Common.Api
{
	/**
     * An object that represents the result of an operation. Operations, when complete, deliver a
     * Result.
     */
	public interface Result
	{
		/**
         * Returns the status of the operation.
         * @return The status of the operation.
         */
		Status getStatus();
	}

	/**
     * Interface for receiving results of a specified type.
     */
	public interface ResultCallback<R> where R : Result
	{
		/// <summary>
		/// R is constrained to Result, so every delivered value exposes getStatus().
		/// </summary>
		void onResult(R result);
	}
}
