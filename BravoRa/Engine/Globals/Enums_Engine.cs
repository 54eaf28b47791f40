namespace BravoRa.Engine.Globals
{
    /// <summary>
    /// this class contains all of the enums
    /// that are used in all the classes
    /// </summary>
    public static class Enums_Engine
    {

        /// <summary>
        /// NONE is last, so a default value of zero means PURSUE, not NONE.
        /// </summary>
        public enum AIAttackState : byte { PURSUE = 0, DESTROY, NONE };

        /// <summary>
        /// used to deterimine the states of the AI
        /// </summary>
        public enum AIState : byte { IDLE = 0, GOTO, ATTACK, START_EVADE, EVADE, SEARCH_MODE, STOP };
        /// <summary>
        /// defines an amount type
        /// </summary>
        public enum AmountType : byte { LOW = 0, HIGH, NEUTRAL };

        /// <summary>
        /// Default zero is ATTACK; set NONE explicitly when no attack is wanted.
        /// </summary>
        public enum AttackMode : byte { ATTACK = 0, TERRAIN_MOD, NONE };

        /// <summary>
        /// NONE is last here as well, so adding a kind before it shifts its byte value.
        /// </summary>
        public enum AttackType : byte { EARTH = 0, FIRE, WATER, WIND, TERRAIN, NONE };
        /// <summary>
        /// defines a bounding type
        /// </summary>
        public enum BoundingType : byte { Sphere = 0, Box, Frustum, Ray, Quad };
        /// <summary>
        /// defines a bulet type
        /// </summary>
        public enum BulletType : byte { Earth = 0, Water, Air };
        /// <summary>
        /// used to determin whether mass removal should happen
        /// </summary>
        public enum CollisionCleanup : byte { NONE = 0, REMOVEMASS1, REMOVEMASS2, REMOVEBOTH };

        /// <summary>
        /// determines what colliding state will occur in SetCollision
        /// </summary>
        public enum CollisionResponses : byte { HEALTHBONUS = 0, MANNABONUS, HEALTHLOSS, MANNALOSS, NONE };
        /// <summary>
        /// Defines the input for the control class
        /// </summary>
        public enum ControlType : byte { Motion = 0, RightButton, LeftButton, MiddleButton, ScrollWheel };
        /// <summary>
        /// Defines the type of controller being used
        /// </summary>
        public enum ControllerType : byte { PC_ONLY = 0, XBOX_ONLY, PC_AND_XBOX, NONE };
        /// <summary>
        /// defines the type of display
        /// </summary>
        public enum DisplayType : byte { TEXT = 0, VALUE, IMAGE, BASE };
        /// <summary>
        /// defines the different game states
        /// </summary>
        public enum EngineState : byte { NOT_SUPPORTED = 0, GAME_OVER, FINALIZE_G2LSTUFF, EXIT, CREDITS, CREDIT_SCREEN, TITLE_SCREEN, INSTRUCT_1, INSTRUCT_2, INSTRUCT_3, INSTRUCT_4, INSTRUCT_5, INSTRUCTION_SCREEN, LOAD_LEVEL, GAME_MODE, GAME_PAUSE };
        /// <summary>
        /// this enum defines the different types of game being played
        /// </summary>
        public enum GameType : byte { NONE_SELECTED = 0, STORY_MODE, LAST_MAN_STANDING, DEATHMATCH, SURVIVAL };
        /// <summary>
        /// defines the 2nd level screens for the HUD
        /// </summary>
        public enum HUDGPUDebugScreen : byte { NONE = 0, LOCATION_MAP, TOTAL_FORCE, ACCELERATION, VELOCITY, ROTATION, CURRENT_POSITION, DUMMY, RADIUS, SCALE, MASS };
        /// <summary>
        /// defines the different hit locations
        /// </summary>
        public enum HitWhere : byte { LEFT = 0, RIGHT, UP, DOWN };
        /// <summary>
        /// defines the different menu movements
        /// </summary>
        public enum MenuDirection : byte { UP = 0, DOWN, LEFT, RIGHT, START, BACK };
        /// <summary>
        /// defines the different menu elements
        /// </summary>
        public enum MenuElementType : byte { BUTTON = 0, OPTION, VALUE, LABEL, IMAGE_SCROLL, IMAGE_DISPLAY, NONE };

        /// <summary>
        /// Only two modes; a byte value above one matches no named member.
        /// </summary>
        public enum MovementType : byte { WALK = 0, HOVER };
        /// <summary>
        /// this enum descibes all the different types
        /// of objects
        /// </summary>
        public enum ObjectType : byte { PARTICLE = 0, PROP, PLAYER, HUMAN, AI, TERRAIN, SKYSPHERE, SENSOR, GPU_OBJECT, KEY, PORTAL, NONE };
        /// <summary>
        /// defines the types of particles
        /// </summary>
        public enum ParticleType : byte { Earth = 0, Water, Air };
        /// <summary>
        /// defines the types of terrain modification
        /// </summary>
        public enum TerrainModType : byte { EQUALTO = 0, ADDITIVE, CreateBridge = EQUALTO };
        /// <summary>
        /// defines the terrain type
        /// </summary>
        public enum TerrainType : byte { GROUND = 0, HIGH, MEDIUM, LOW, NONE };
        /// <summary>
        /// defines the turn direction
        /// </summary>
        public enum TurnDirection : byte { LEFT = 0, RIGHT, NOT_SET };

        /// <summary>
        /// Backed by int unlike the byte enums here, so a cast to byte is needed when mixing them.
        /// </summary>
        public enum XboxAnalogControlType : int { RIGHT_STICK = 0, LEFT_STICK, RIGHT_TRIGGER, LEFT_TRIGGER };
    }
}
