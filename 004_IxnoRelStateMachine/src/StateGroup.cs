/*
 * Internal enumeration with two members, Scan and File. Because it is internal, only code in this
 * assembly can use it. The using directives above add no members or behavior to it.
 */
using TELSALIA.Logic.IO;
using TELSALIA.Logic.OS;
using TELSALIA.Logic.TaskWrapper.File;
using TELSALIA.Logic.TaskWrapper.Filter;
using TELSALIA.Logic.TaskWrapper.ImageTransfer;
using TELSALIA.Logic.TaskWrapper.Scanner;
using TELSALIA.Logic.TaskWrapper.TaskEngine;
using IxnoRel.Features;
using IxnoRel.Primitives;
using IxnoRel.Settings;
using IxnoRel.Settings.Group;
using IxnoRel.Settings.Item;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.Interfaces;
using IxnoRel.TaskEngine.Property;

namespace IxnoRel.StateMachine
{
    internal enum StateGroup
    {
        Scan,
        File,
    }
}
