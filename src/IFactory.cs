/*
 * Provides one factory per CommandUnion subclass, and each CreateOpertion returns a new instance,
 * so two calls never share input or sp. The returned object has both fields unset, and the caller
 * must fill them before calling jiexi. The fifteen classes differ only in which subclass they
 * create.
 */
namespace 传感器监控软件
{
    class IFactorySetAdd : IFactory
    {
        public CommandUnion CreateOpertion()
        {
            return  new CommandUnionSetAdd();
        }
    }
    class IFactoryGetAdd : IFactory
    {
        public CommandUnion CreateOpertion()
        {
            return new CommandUnionGetAdd();
        }
    }

    class IFactorySetTime : IFactory
    {
        public CommandUnion CreateOpertion()
        {
            return new CommandUnionSetTime();
        }
    }

    class IFactoryGetTime : IFactory
    {
        public CommandUnion CreateOpertion()
        {
            return new CommandUnionGetTime();
        }
    
    }

    /// <summary>
    /// Creates the general reading command that goes through CommandAsk and CommandAnswer, driven
    /// by input.gongneng.
    /// </summary>
    class IFactoryGetData : IFactory
    {
        public CommandUnion CreateOpertion()
        {
            return new CommandUnionGetData();
        }
    }

    class IFactorySetGN : IFactory
    {
        public CommandUnion CreateOpertion()
        {
            return new CommandUnionSetGN();
        }    
    }

    class IFactoryGetGN : IFactory
    {
        public CommandUnion CreateOpertion()
        {
            return new CommandUnionGetGN();
        }
    }

    class IFactoryGetGNDetails : IFactory
    {
        public CommandUnion CreateOpertion()
        {
            return new CommandUnionGetGNDetails();
        }
    }

    class IFactorySetGNDetails : IFactory
    {
        public CommandUnion CreateOpertion()
        {
            return new CommandUnionSetGNDetails();
        }
    }

    /// <summary>
    /// Creates the command that returns up to ten bytes of register 0x020A as hex text.
    /// </summary>
    class IFactoryGetID : IFactory
    {
        public CommandUnion CreateOpertion()
        {
            return new CommandUnionGetID ();
        }
    }

    class IFactorySetJZ : IFactory
    {
        public CommandUnion CreateOpertion()
        {
            return new CommandUnionSetJZ();
        }
    }

    class IFactoryGetJZ : IFactory
    {
        public CommandUnion CreateOpertion()
        {
            return new CommandUnionGetJZ();
        }
    }

    /// <summary>
    /// This factory creates CommandUnionSetPeizhi, which waits for the device's startup text before
    /// sending.
    /// </summary>
    class IFactoryPeizhiIn : IFactory
    {
        public CommandUnion CreateOpertion()
        {
            return new CommandUnionSetPeizhi();
        }
    }

    /// <summary>
    /// This factory creates CommandUnionGetPeizhi, which judges the reply only by its text.
    /// </summary>
    class IFactoryPeizhiOut : IFactory
    {
        public CommandUnion CreateOpertion()
        {
            return new CommandUnionGetPeizhi ();
        }
    }

    class IFactoryGetDianya : IFactory
    {
        public CommandUnion CreateOpertion()
        {
            return new CommandUnionGetDianYa ();
        }
    }


}
