// PLACEHOLDER from the gap surface: to be replaced by the real implementation.
namespace InfiniteRunner.Audio { internal class __NamespaceAnchor { } }
namespace InfiniteRunner.Helpers { internal class __NamespaceAnchor { } }
namespace InfiniteRunner.InteractionScripts { internal class __NamespaceAnchor { } }
namespace InfiniteRunner.Game.Scoring { internal class __NamespaceAnchor { } }
