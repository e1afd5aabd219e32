/*
 * Batch-scan settings group under the name "BATCH", holding one boolean parameter,
 * EnableBatchScan.
 */
namespace Galretia.BusinessEngine
{
	public class ParamsBatch : ParamsBase
	{
		#region params
		public ParamItemSimple<bool> EnableBatchScan;
		#endregion
		/// <summary>
		/// Order matters: the item must exist before handlers are attached and before Reset touches
		/// it.
		/// </summary>
		public ParamsBatch()
			: base("BATCH")
		{
			CreateProperties();

			AddPropertyEventHandlers();
			Reset();
		}

		private void CreateProperties()
		{
			AddToAllParams(EnableBatchScan = ParamItemSimple<bool>.CreateNew(
			PARAMETER_ID.BATCH_SCAN,
			PARAMETER_ID.BATCH_SCAN_IN_PRESET,
				true));

			// EnableBatchScan is the only item placed in the ParamsWithNullArg list.
			ParamsWithNullArg = new ISettingPersistance[] { 
				EnableBatchScan				
			};
		}

		protected override void AddPropertyEventHandlers()
		{
			base.AddPropertyEventHandlers();
		}

		private void SetDefaults()
		{
			EnableBatchScan.SetDefault(false);

			EnableBatchScan.UseHistory = false;
		}

		private void ResetParams()
		{
			EnableBatchScan.Reset();
		}

		/// <summary>
		/// Applies the default (false, with history off) before resetting the item.
		/// </summary>
		public void Reset()
		{
			SetDefaults();
			ResetParams();
		}


	}
}
