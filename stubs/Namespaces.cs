// Namespaces that src only names in `using` lines (Unity modules and outside packages whose types it never uses).
namespace UnityEngine.SceneManagement { }
namespace UnityEngine.Rendering { }
namespace UnityEngine.Animations { }
namespace SRDebugger.Services { }
namespace SRF.UI.Layout { }
namespace SRF.Service { }
namespace OpenCVForUnity { }
namespace SimpleFileBrowser { }
namespace ImageVideoManip { }
