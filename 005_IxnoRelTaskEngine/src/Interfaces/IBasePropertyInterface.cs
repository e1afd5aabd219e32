/*
 * Defines a property access contract keyed by string name: typed get, set and default values, plus
 * the type, localized name, value range, enumeration and get/set access rights for each name.
 */
using System.Collections.Generic;
using IxnoRel.TaskEngine.Property;
using TELSALIA.Logic.TaskWrapper.Property;


namespace IxnoRel.TaskEngine.Interfaces {
	public interface IBasePropertyInterface {
		bool IsSupported(string name);
		T GetValue<T>(string name);
		bool SetValue<T>(string name, T value);
		T GetDefault<T>(string name);
		string GetLocalizedName(string name);
		PropertyType GetType(string name);
		void GetRange<T>(string name, out T min, out T max, out T inc);
		EnumerationResult<T> GetEnumeration<T>(string name);
		List<string> GetNames();
		void GetAccessRights(string name, out bool getSupported, out bool setSupported);
	}
}
