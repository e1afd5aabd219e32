/*
 * A typed parameter value identified by a PARAMETER_ID. Set stores a new value only when it
 * differs from the stored one, lets CheckAndCorrectValue subscribers adjust it, and can raise a
 * parameter-changed notification through Observable. Get and Set route GalretiaIndexedColorMap
 * values through Clone() instead of handing over the instance passed in or held.
 */
using System;

namespace Galretia.BusinessEngine
{
	[Serializable]
	public class CTParameter<T> : Observable
	{

		/// <summary>
		/// Handlers receive the candidate value by ref and return true when the replacement they
		/// wrote into newval should be stored instead.
		/// </summary>
		internal delegate bool CheckAndCorrectValueHandler(ref Object newval, Object value);
		internal event CheckAndCorrectValueHandler CheckAndCorrectValue;
		private T _val;
		private T _defaultVal;
		private Boolean _bDefaultDefined = false;

		internal readonly  PARAMETER_ID _id;


		/// <summary>
		/// The getter still returns _defaultVal, which is default(T) until the setter runs, and
		/// only logs a warning if no default was assigned.
		/// </summary>
		internal T Default
		{
			get
			{
				GalretiaLog.Log.WriteLineIf(!_bDefaultDefined, GalretiaLog.Log.Level.WARNING, "Default value not defined " + ToString());
				return _defaultVal;
			}

			set
			{
				_defaultVal = value;
				_bDefaultDefined = true;
			}
		}

		public CTParameter(PARAMETER_ID id)
		{
			_id = id;
		}

		public T Get()
		{
			if (_val != null && _val is GalretiaIndexedColorMap)
				return (T)(Object)(_val as GalretiaIndexedColorMap).Clone();
			return _val;
		}

		public Boolean Set(T val, Boolean bNotify)
		{
			// When nothing is stored yet, no comparison is made, so the first Set always stores
			// the value and reports true.
			if (_val  != null)
			{
				if (_val is Double)
				{
					Double av = (Double)(Object)val;
					Double bv = (Double)(Object)_val;
					// Doubles within 1e-9 of each other count as unchanged; for example, 1.0
					// stored and 1.0000000001 passed returns false with no notification.
					if (Math.Abs(av - bv) < 0.000000001)
						return false;
				}
				else if (_val is GalretiaIndexedColorMap)
				{
					GalretiaIndexedColorMap newval = (Object)val as GalretiaIndexedColorMap;
					GalretiaIndexedColorMap oldval = (Object)_val as GalretiaIndexedColorMap;
					if (oldval.Equals(newval))
						return false;
					val = (T)(Object)newval.Clone();
				}
				else if (_val.Equals(val))
				{
					return false;
				}
			}

			// The unchanged-value test above uses the uncorrected value. With several subscribers,
			// the ref object passes through each in turn and the last handler's return value
			// decides.
			if (CheckAndCorrectValue != null)
			{
				Object obj = val ;
				if(CheckAndCorrectValue(ref obj,val))
					val = (T) obj ;
			}
			
			_val = val;
			if (bNotify)
				FireParamChanged(_id, false);
			return true;
		}


		public override string ToString()
		{
			if (_val != null && _val is Guid)
				return _val.ToString();

			string s = _id.ToString();
			// Strips the 5-character prefix whatever its case, so an id named SCAN_X displays as
			// X.
			if (s.StartsWith("FILE_", StringComparison.OrdinalIgnoreCase) || s.StartsWith("SCAN_", StringComparison.OrdinalIgnoreCase)) 
				return s.Substring(5);
			return s.ToString();
		}
	}
}
