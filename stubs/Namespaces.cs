// Plain stand-in for the Prime31 and SocialPlatforms namespaces, which the files name but use nothing from.
namespace Prime31 { internal class Unused { } }
namespace SocialPlatforms { internal class Unused { } }
