// Namespaces that src files import without using a type from them: one anchor type each keeps them existing.
namespace InfiniteRunner.Audio { internal class NamespaceAnchor { } }
namespace InfiniteRunner.Helpers { internal class NamespaceAnchor { } }
namespace InfiniteRunner.InteractionScripts { internal class NamespaceAnchor { } }
namespace InfiniteRunner.Game.Scoring { internal class NamespaceAnchor { } }
