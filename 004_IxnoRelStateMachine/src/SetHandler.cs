/*
 * Keeps a private temporary folder of sequentially numbered files for one set and tracks which of
 * them are accepted into the set. Open creates the folder, and it must run before filenames are
 * generated. GenerateFilenames then fills CurrentFilenames, and the Add, Update and Remove methods
 * apply that batch to the items list. GenerateFileList writes the existing items to a list file.
 * Close deletes the folder and resets the items, the counter and the export flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using IxnoRel.Primitives;
using TELSALIA.Logic.IO.FileSystem;
using IxnoRel.TaskEngine;
using System.Linq;

namespace IxnoRel.StateMachine
{
    public class SetHandler : IDisposable
    {
        private bool disposed;

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				// Close runs only on explicit disposal, so the finalizer never deletes the folder.
				if (disposing)
				{
					this.Close();
				}
				this.disposed = true;
			}
		}

		~SetHandler()
		{
			this.Dispose(false);
		}

		private string workingFolder;

        public bool IsOpen => !string.IsNullOrEmpty(this.workingFolder);

        public int Count => items?.Count ?? 0;

        public void Open()
        {
            // Removes any earlier folder and resets the counter, so numbering restarts at 001.
            this.Close();
            this.workingFolder = Path.Combine(LogicPaths.Temp, "Set", Guid.NewGuid().ToString("N"));
            FileUtility.CreateFolder(this.workingFolder, true);
        }

        public void Close()
        {
            FileUtility.RemoveFolder(this.workingFolder, true);
            this.workingFolder = null;
            this.items = new List<string>();
            this.counter = 0;
            ShouldExportSet = false;
        }

        public void CancelDocument()
        {
            this.Close();
            BusinessEngine.Instance.ScanOperations.CloseBookSession();
            if (BusinessEngine.Instance.ScanOperations.HaveImportedScan)
                BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Close);
        }

        public void CancelPage()
        {
            if (BusinessEngine.Instance.ScanOperations.HaveImportedScan)
            {
                RemoveCurrentItems();
                BusinessEngine.Instance.StateMachine.QueueEvent(StateMachine.EventIdType.Close);
            }
        }

        private List<string> items;
        internal List<string> CurrentFilenames { get; private set; } = new List<string>();

        public bool ShouldExportSet { get; set; }

        private int counter;

        /// <summary>
        /// The counter carries on across batches until Close, so two calls with count 1 give 001
        /// and then 002, not 001 twice.
        /// </summary>
        internal void GenerateFilenames(string extension, int count)
        {
            CurrentFilenames.Clear();
            for (int i = 0; i < count; ++i)
            {
                ++counter;
                CurrentFilenames.Add(Path.Combine(this.workingFolder, counter.ToString("D3") + extension));
            }
        }
        internal void AddCurrentItems()
        {
            foreach (var item in CurrentFilenames)
                items.Add(item);
        }

        internal void UpdateCurrentItems()
        {
            // Unlike AddCurrentItems, this skips names already present, so a regenerated batch is
            // not listed twice.
            foreach (var item in CurrentFilenames)
                if (!items.Contains(item))
                    items.Add(item);
        }

        private void RemoveCurrentItems()
        {
            foreach (var item in CurrentFilenames)
                items.Remove(item);
        }

        internal string GenerateFileList(bool reverse)
        {
            // Drops items whose files no longer exist and keeps insertion order.
            List<string> actualList = new List<string>(items).Where(x => File.Exists(x)).ToList();
            if (reverse)
                actualList.Reverse();
            // Uses the next counter number, for example 003.set after two images, and replaces
            // CurrentFilenames with that single path.
            GenerateFilenames(".set", 1);
            File.WriteAllLines(CurrentFilenames[0], actualList);
            return CurrentFilenames[0];
        }
    }
}
