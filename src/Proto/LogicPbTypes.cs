/*
 * Enumerations for pipeline and process state. ProcessFlags is a bit set, so Required | Rollback
 * combines to 3.
 */
namespace Protocols.Pipelines {
	using System;

	using Protocols.Error;
	using ErrorID = Protocols.Error.ErrorID;

	using Protocols;

	public enum PipelineStatus : int {
		Processing = 0,
		Fail = 1,
		Success = 2,
		Assembled = 3,
	}

	[Flags]
	public enum ProcessFlags : byte {
		Required = 1,
		Rollback = 2,
	}

	public enum ProcessStatus : int {
		NotDone = 0,
		Done = 1,
		Fail = 2,
	}

}
