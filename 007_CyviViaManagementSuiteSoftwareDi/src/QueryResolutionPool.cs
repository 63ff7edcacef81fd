using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.Diagnostics;
using RollingLog = CyviVia.ManagementSuite.Diagnostics.RollingLog;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// Runs each query on the thread pool, with at most MaxResolutions running at once, and blocks
	/// until all have reported completion.
	/// </summary>
	public class QueryResolutionPool
	{
		private TaskQuery [] _queries;
		private ScheduledQueriesTempTable _table;
		private ScheduledQueryResolution _resolver;
		
		private Win32Semaphore _semaphore;
		
		private ArrayList _processedQueries = new ArrayList();
		private AutoResetEvent _processingComplete = new AutoResetEvent(false);
		
		/// <summary>
		/// Clamped into the range 1 to 60 through the MaxResolutions setter.
		/// </summary>
		private int _maxResolutions = 1;
		
		private int _minAllowedResolutions = 1;
		private int _maxAllowedResolutions = 60;
		
		public QueryResolutionPool(ScheduledQueryResolution resolver, TaskQuery [] queries, ScheduledQueriesTempTable table, int maxResolutions)
		{
			_queries = queries;
			_table = table;
			_resolver = resolver;
			MaxResolutions = maxResolutions;
		}
		
		protected int MaxResolutions
		{
			get { return _maxResolutions; }
			set 
			{ 
				if(value < _minAllowedResolutions)
				{
					_maxResolutions = _minAllowedResolutions;
				}
				else if(value > _maxAllowedResolutions)
				{
					_maxResolutions = _maxAllowedResolutions;
				}
				else
				{
					_maxResolutions = value;
				}
			}
		}
		
		/// <summary>
		/// Resolve an individual query.
		/// </summary>
		/// <param name="database">The database to resolve the query within.</param>
		/// <param name="table">The table to place the results into.</param>
		/// <param name="query">The query to resolve.</param>
		public void ResolveQuery(CyviViaDatabase database, ScheduledQueriesTempTable table, TaskQuery query)
		{
			_resolver.OnResolveQuery(database, table, query);
		}
	
		/// <summary>
		/// Resolves all queries uniquely, locking on a semaphore when necessary.
		/// </summary>
		public void ResolveQueries()
		{
			// Must exist before work items are queued, because WaitForSemaphore does nothing while
			// _semaphore is null.
			_semaphore = Win32Semaphore.GetInstance(MaxResolutions);
			_processingComplete.Reset();
			_processedQueries.Clear();
			
			// Holding the lock while queuing keeps ProcessingComplete from counting until every
			// item is queued.
			lock(this)
			{
				foreach(TaskQuery query in _queries)
				{
					ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadWorkCallback), new ThreadWorkItem(query, this, _table));
				}
			}
			
			// With no queries no worker would ever signal, so waiting would block forever.
			if(_queries.Length > 0)
				_processingComplete.WaitOne();

			_semaphore.Close();
			_semaphore = null;
			RollingLog.Log("{0}, Query resolution complete", Process.GetCurrentProcess().Id);
		}
		
		/// <summary>
		/// Used by each query to signal it has completed processing.
		/// </summary>
		/// <param name="query">The completed query.</param>
		public void ProcessingComplete(TaskQuery query)
		{
			lock(this)
			{
				_processedQueries.Add(query);
				
				// Fires once the count of processed queries reaches the number queued. A query
				// that is processed twice would count twice.
				if(_processedQueries.Count >= _queries.Length)
				{
					_processingComplete.Set();
				}
				
				RollingLog.Log("{0}, {1} of {2} queries have been completed.", Process.GetCurrentProcess().Id, _processedQueries.Count, _queries.Length);
			}
		}
		
		/// <summary>
		/// Order matters: take a semaphore slot, then the per-query mutex, resolve, and release the
		/// mutex. The slot is released before reporting completion, and both happen even if the
		/// resolver throws.
		/// </summary>
		private static void ThreadWorkCallback(object stateInfo)
		{
			ThreadWorkItem workItem = stateInfo as ThreadWorkItem;

			if(workItem == null)
			{
				return;
			}

			workItem.Pool.WaitForSemaphore();
			try
			{
				using (Mutex lockHandle = workItem.Query.Lock())
				{
					try
					{
						workItem.Pool.ResolveQuery(DBCache.db, workItem.Table, workItem.Query);
					}
					finally
					{
						lockHandle.ReleaseMutex();
					}
				}
			}
			finally
			{
				workItem.Pool.ReleaseSemaphore();
				workItem.Pool.ProcessingComplete(workItem.Query);
			}
		}
		
		private class ThreadWorkItem
		{
			private TaskQuery _query;
			private QueryResolutionPool _pool;
			private ScheduledQueriesTempTable _table;
			
			/// <summary>
			/// Constructs a new ThreadWorkItem
			/// </summary>
			/// <param name="query">The query to process.</param>
			/// <param name="pool">The pool to provide semaphore and cleanup context.</param>
			/// <param name="table">The result table to store to</param>
			public ThreadWorkItem(TaskQuery query, QueryResolutionPool pool, ScheduledQueriesTempTable table)
			{
				_query = query;
				_pool = pool;
				_table = table;
			}
			
			public TaskQuery Query
			{
				get { return _query; }
			}
			
			public QueryResolutionPool Pool
			{
				get { return _pool; }
			}
			
			public ScheduledQueriesTempTable Table
			{
				get { return _table; }
			}
		}
		
		/// <summary>
		/// Null-checked because the semaphore is cleared once ResolveQueries finishes.
		/// </summary>
		public void WaitForSemaphore()
		{
			if(_semaphore != null)
			{
				_semaphore.Wait();
			}
		}
		
		public void ReleaseSemaphore()
		{
			if(_semaphore != null)
			{
				_semaphore.Release();
			}
		}
	}
}
