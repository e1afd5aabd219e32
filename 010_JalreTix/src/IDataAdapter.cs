/*
 * Declares what a statistics store provides: an output path, reading and writing of stored data,
 * one setter for each kind of usage record, and a data age.
 */
using TELSALIA.Logic.OS;

namespace JalreTix
{
    interface IDataAdapter
    {
        bool SetOutputPath(string outputPath);
        bool ReadData();
        bool WriteData();
        bool SetUsageData(UsageDataSystem data);
        bool SetUsageData(UsageDataAction data);
        bool SetUsageData(UsageDataActionCancelled data);
        bool SetUsageData(UsageDataError data);
        bool SetUsageData(UsageOneTouchPressed data);
        int GetDataAge();
    }
}
