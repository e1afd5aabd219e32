/*
 * Data model for the crop sub-panel. It holds a width and length in a chosen unit, file and book
 * modes, and a read-only spine radius, and ConnectDataEngine ties it to the engine operations and
 * events.
 */
using IxnoRel.Primitives;
using IxnoRel.StateMachine;

namespace Galretia.SetupPanel.SubPanels
{
    public interface ICropDataModel
    {
        CropViewModel ViewModel { get; set; }
        bool FileMode { get; set; }
        unitType Unit { get; set; }
        double Width { get; set; }
        double Length { get; set; }
        bool BookMode { get; set; }
        double BookSpineRadius { get; }
        void ConnectDataEngine(GalretiaGeneralOperations genOps, GalretiaScanOperations scanOps, 
                               GalretiaFileOperations fileOps, Events events);
    }
}
