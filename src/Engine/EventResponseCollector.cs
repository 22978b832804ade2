/*
 * Gathers a fixed number of responses into an array in arrival order and raises OnComplete when
 * the count reaches requiredCount. With a required count of zero, it never fires.
 */
using System;

namespace Braravex.Engine
{
	public class EventResponseCollector<TResponse>
	{
		public event Action<TResponse[]> OnComplete;

		private readonly int requiredCount;
		private readonly TResponse[] responses;

		private int count;

		public EventResponseCollector(int requiredCount)
		{
			this.requiredCount = requiredCount;
			responses = new TResponse[requiredCount];
		}

		public void HandleResponse(TResponse response)
		{
			responses[count] = response;
			++count;
			if (count == requiredCount)
			{
				if (OnComplete != null)
				{
					OnComplete(responses);
				}
			}
		}
	}
}
