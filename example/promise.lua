-- RSG promises and the extension-method map from Lua; run with: lua example/promise.lua
local Promise = CS.RSG.Promise

-- A chain: each step runs once the one before it resolves; a function returning nil resolves.
local start = Promise()
local chain = start:Then(function() print('then: first step') end)
  :Then(function() error('second step failed') end)
  :Catch(function(e) print('catch: ' .. e.Message) end)
print('chain before Resolve:', chain.CurState)
start:Resolve()
print('chain after Resolve:', chain.CurState, 'start Id:', start.Id)

-- All resolves once every promise in the table has.
local a, b = Promise(), Promise()
local all = Promise.All({a, b}):Then(function() print('all: both resolved') end)
a:Resolve()
print('All after one:', all.CurState)
b:Resolve()
print('All after two:', all.CurState)

-- A promise of an AssetBundle, the generic type reached by its full name.
local BundlePromise = CS.RSG['Promise`1[UnityEngine.AssetBundle]']
local bundle = CS.UnityEngine.AssetBundle()
bundle.name = 'ui'
local load = BundlePromise(function(resolve, reject) resolve(bundle) end)
load:Then(function(b) print('bundle loaded:', b.name, b == bundle) end)
print('bundle promise:', load.CurState)

-- BestFit, mapped on Texture, fits a 64 x 32 texture into 100 x 100 at half scale.
print('BestFit(100, 100, 0.5):', CS.UnityEngine.Texture2D(64, 32):BestFit(100, 100, 0.5))

-- A call matching no overload raises an error that pcall catches.
print('pcall(start:Then(42)):', pcall(start.Then, start, 42))
return chain.CurState, all.CurState, load.CurState
