/*
 * Contract for a job that is started once and then polled for progress.
 */
namespace Vellatix {
	public interface IAsyncJob {
		bool started { get; }
		bool done { get; }
		float progress { get; }
		bool Start();
	}

	public interface IAsyncJob<T> : IAsyncJob {
		T result { get; }
	}
}
