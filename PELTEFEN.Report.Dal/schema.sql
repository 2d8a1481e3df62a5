-- The config DB (MariaDB): the tables and columns that the Dal's SQL and the model's TableField names use.
create table tbuser (
    id int not null auto_increment primary key,
    account varchar(50) not null unique,
    nickname varchar(100),
    `password` varchar(64),
    createon datetime
) default charset=utf8mb4;

create table tbreportframework (
    id int not null auto_increment primary key,
    displayname varchar(100),
    creater varchar(50),
    createon datetime
) default charset=utf8mb4;

create table tbproduction (
    id int not null auto_increment primary key,
    code varchar(50),
    displayname varchar(100),
    reportframeworkid int not null default 0,
    status int not null default 0,
    creater varchar(50),
    createon datetime
) default charset=utf8mb4;

create table tbmenu (
    id int not null auto_increment primary key,
    displayname varchar(100),
    seq int not null default 0,
    relegation int not null default 0,
    relegationid int not null default 0,
    pageid int not null default 0,
    parentid int not null default 0
) default charset=utf8mb4;

create table tbpageconfig (
    id int not null auto_increment primary key,
    displayname varchar(100)
) default charset=utf8mb4;

create table tbreportconfig (
    id int not null auto_increment primary key,
    displayname varchar(100),
    pageid int not null default 0,
    templateid int not null default 0
) default charset=utf8mb4;

create table tbreportcontrolconfig (
    id int not null auto_increment primary key,
    reportid int not null default 0,
    displayname varchar(100),
    controlname varchar(50),
    controlindex int not null default 0,
    controlconfig text,
    dataserverlabel varchar(100),
    datasourceid int not null default 0
) default charset=utf8mb4;

create table tbtoolbarcontrolconfig (
    id int not null auto_increment primary key,
    pageid int not null default 0,
    displayname varchar(100),
    controlname varchar(50),
    label varchar(100),
    defaultvalue varchar(200),
    dataserverlabel varchar(100),
    datasourceid int not null default 0,
    seq int not null default 0
) default charset=utf8mb4;

create table tbreporttemplate (
    id int not null auto_increment primary key,
    templatename varchar(100),
    content text
) default charset=utf8mb4;

create table tbdataserver (
    id int not null auto_increment primary key,
    displayname varchar(100),
    label varchar(100),
    servertype int not null default 0,
    host varchar(100),
    port int not null default 0,
    `user` varchar(100),
    `password` varchar(100),
    `database` varchar(100),
    otherattr varchar(500)
) default charset=utf8mb4;

create table tbdatasource (
    id int not null auto_increment primary key,
    requestparam text,
    methodname varchar(100)
) default charset=utf8mb4;

create table tbdatasourcemapping (
    datasourceid int not null,
    name varchar(100) not null,
    datatype varchar(50),
    displayname varchar(100),
    description varchar(500),
    primary key (datasourceid, name)
) default charset=utf8mb4;

create table tbcontrols (
    id int not null auto_increment primary key,
    name varchar(50),
    displayname varchar(100),
    controltype int not null default 0
) default charset=utf8mb4;

-- The first account (there is no sign-up): admin / admin123, stored as UserApp.CheckPassword compares it (hex MD5).
insert into tbuser(account, nickname, `password`, createon) values('admin', '管理员', md5('admin123'), now());
