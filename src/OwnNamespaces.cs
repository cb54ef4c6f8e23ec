// The maker's namespaces that files only import; nothing of theirs is used.
namespace June.Core
{
}

namespace June.Core.Extensions
{
}

namespace PlayerProfileNameSpace
{
}

namespace WebServiceProcessorNameSpace
{
}

namespace JuneDFPInterstitialHouseAdProvider
{
}
