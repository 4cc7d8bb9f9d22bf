/*
 * Exposes one process-wide reader-writer lock named for modal dialogs.
 */
using Evlelor.Core;
using System.Threading;

namespace Evlelor.Core
{
	public static class Synchronizer
    {
		public static ReaderWriterLockSlim ModalDialogsLock = new ReaderWriterLockSlim();
    }
}
