namespace GameStates
{
    // The game's files name this namespace in a using line; no type of it is part of these files.
    internal static class GameStatesNamespace
    {
    }
}

namespace Controllers.ControllerTypes
{
    // The game's files name this namespace in a using line; no type of it is part of these files.
    internal static class ControllerTypesNamespace
    {
    }
}
