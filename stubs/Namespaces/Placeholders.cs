// Stands in for third-party namespaces that the scripts only name in using lines (Fabric, AppsMgr, I2 Localization, Prime31 kits, the licensing plug-in's MiniJSON and renamed plug-ins).
namespace Fabric.Answers { internal class Placeholder { } }
namespace AppsMgr { internal class Placeholder { } }
namespace I2.Loc { internal class Placeholder { } }
namespace P31RestKit { internal class Placeholder { } }
namespace P31 { internal class Placeholder { } }
namespace prime31 { internal class Placeholder { } }
namespace M31 { internal class Placeholder { } }
namespace SgLib { internal class Placeholder { } }
namespace Beltelio { internal class Placeholder { } }
namespace LorvaLin.P31GameManager.Shared { internal class Placeholder { } }
namespace LordaRio.MiniJSON { internal class Placeholder { } }
