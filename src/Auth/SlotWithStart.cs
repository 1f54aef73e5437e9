/*
 * Holds one logged-in client's id, module number and licence slot handle, plus a mutable
 * last-access time that the slots manager compares with its lifetime to expire idle clients.
 */
namespace Brarovo.Front.Api.WebServer.Auth {
	using System;

	sealed class SlotWithStart {
		readonly Guid clientId;
		readonly int moduleId;
		readonly IDisposable slotApi;

		public SlotWithStart(Guid clientId, int moduleId, IDisposable slotApi, TimeStamp lastAccessTime) {
			this.clientId = clientId;
			this.moduleId = moduleId;
			this.slotApi = slotApi;
			LastAccessTime = lastAccessTime;
		}

		public IDisposable SlotApi { get { return slotApi; } }
		public TimeStamp LastAccessTime { get; set; }
		public Guid ClientId { get { return clientId; } }
		public int ModuleId { get { return moduleId; } }
	}
}
