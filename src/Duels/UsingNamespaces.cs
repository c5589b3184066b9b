// Namespaces that some files name in usings but take nothing from; a using needs its namespace
// to exist, so each gets one empty type.

namespace Vellatix.DuelsRequestData
{
	static class Namespace { }
}

namespace Vellatix.DuelsResponseData
{
	static class Namespace { }
}

namespace Vellatix.Duels.OfflineModels
{
	static class Namespace { }
}

namespace Vellatix.Duels.Stores
{
	static class Namespace { }
}

namespace Vellatix.GUI
{
	static class Namespace { }
}

namespace Vellatix.Ghosts.Interactables
{
	static class Namespace { }
}
